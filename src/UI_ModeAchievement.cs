/*
 * Menu button for one achievement. InitAchieveData stores the key and a callback and sets the
 * icon. Selecting the button calls the callback with the key and starts a sine rotation, and
 * deselecting stops the rotation and resets the angles. The OnAwake override is empty and does not
 * call the base OnAwake.
 */
using UnityEngine;

using UnityEngine.UI;
using Quadavik.Achievement;

public class UI_ModeAchievement : UI_ContainerButton
{
	[SerializeField]
	private Image imageAchieve;
	[SerializeField]
	private BGFX_sineRotate sineRotate;
	public KEY_ACHIEVEMENT key;

	private DlUpdateAchievement UpdateUI;
	public delegate void DlUpdateAchievement(KEY_ACHIEVEMENT key);

	protected override void OnAwake ()
	{

	}

	public void InitAchieveData(KEY_ACHIEVEMENT key,  DlUpdateAchievement UpdateUI)
	{
		this.UpdateUI = UpdateUI;
		this.key = key;
		imageAchieve.sprite = GD.achievement.GetIcon (key);
	}

	public override void OnSelect ()
	{
		if (UpdateUI != null) {
			UpdateUI (key);
		}
		sineRotate.enabled = true;
		base.OnSelect ();
	}

	public override void OnDeselect ()
	{
		sineRotate.enabled = false;
		transform.localEulerAngles = Vector3.zero;
		base.OnDeselect ();
	}


	
}
