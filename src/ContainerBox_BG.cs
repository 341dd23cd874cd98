/*
 * Tints each child renderer's own material with one of three fixed colors. The color is drawn
 * once, so all parts of the object share it.
 */
using UnityEngine;

public class ContainerBox_BG : MonoBehaviour {
	private void Start() {
		float value = Random.value;
		foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>()) {
			if (value < 0.33f) {
				meshRenderer.material.SetColor("_Color", new Color(0.5803922f, 0.23529412f, 0.23529412f));
			}
			else if (value < 0.66f) {
				meshRenderer.material.SetColor("_Color", new Color(0.2901961f, 0.5058824f, 0.3019608f));
			}
			else {
				meshRenderer.material.SetColor("_Color", new Color(0.29803923f, 0.4392157f, 0.57254905f));
			}
		}
	}
}
