/*
 * Shows the arrow whose index arrives in EventToListen messages, unless it equals the controller's
 * current menu rotation; in hand mode it just hides every arrow and registers no listener.
 */
using UnityEngine;

public class UI_ReorientArrows : MessageBehaviour
{
	public string EventToListen;
	public GameObject[] Arrows;

	private GameController GC;

	protected override void OnStart()
	{
		
		if (!GameData.GetInstance.isHandMode)
		{
			GC = FindObjectOfType<GameController> ();

			// Setup the messenger
			if (Messenger != null)
			{
				Messenger.RegisterListener(new Listener(EventToListen, gameObject, "HandleMessage"));
			}

			if (GC != null) {
				// Centers the arrows over the zone at a fixed height and matches its rotation.
				transform.position = new Vector3(GC.zone.transform.position.x, 24.16f, GC.zone.transform.position.z);
				transform.rotation = GC.zone.transform.rotation;
			}
		}
		else
		{
			for (int i = 0; i < Arrows.Length; i++) {
				Arrows [i].SetActive (false);
			}
		}
	}

	protected void HandleMessage(StandardMessage e)
	{
		// int.Parse throws on a non-numeric value, and the index must lie within Arrows.
		int dir = int.Parse (e.MessageValue);
		for (int i = 0; i < Arrows.Length; i++) {
			Arrows [i].SetActive (false);
		}
		if (GC.currentMenuRotVec != dir)
			Arrows [dir].SetActive (true);
	}
}
