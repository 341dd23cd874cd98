/*
 * Switches a street lamp between lit and unlit by swapping the lamp mesh material and enabling its
 * two light renderers. Once the lamp is destroyed, every later switch is ignored.
 */
using UnityEngine;

public class StreetLamp : MonoBehaviour 
{
	public Material[] lampMat;
	public MeshRenderer renderer_lamp;
	public MeshRenderer renderer_light1;
	public MeshRenderer renderer_light2;
	public bool isOn = false;
	public bool toggleBool = false;

	private bool isDestroyed = false;

	public void TurnLight( bool _isOn )
	{
		// After destruction, the lamp's state and visuals are frozen.
		if ( isDestroyed )
			return;

		isOn = _isOn;

		// 빛이 켜진다.
		if ( _isOn )
			renderer_lamp.material = lampMat[1];
		// 빛이 꺼진다.
		else
			renderer_lamp.material = lampMat[0];

		// 전구의 기본 조명도 껐다켰다
		renderer_light1.enabled = _isOn;
		renderer_light2.enabled = _isOn;
	}

	public void ToggleLight()
	{
		isOn = !isOn;
		TurnLight( isOn );
	}

	private void EnableDynamicDestruction()
	{
		renderer_light1.gameObject.SetActive( false );
		renderer_light2.gameObject.SetActive( false );

		// TurnLight runs before the flag is set, because once isDestroyed is true it returns early
		// and would leave the lamp lit.
		TurnLight( false );
		isDestroyed = true;
	}
}
