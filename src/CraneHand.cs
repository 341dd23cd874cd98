/*
 * Flags whether the hand is touching a Container-tagged object; the crane's tutorial rewind reads
 * this flag.
 */
using UnityEngine;

using Quadavik.Controller;
using Quadavik.Game;

public class CraneHand : MonoBehaviour
{
	public bool isEnter; // 손이 상자에 닿았는지

	void OnCollisionStay(Collision collision)
	{
		if (collision.gameObject.tag == "Container")
		{
			isEnter = true;
		}
	}

	void OnCollisionExit()
	{
		isEnter = false;
	}
}
