/*
 * Switches every light in searchLights on or off together.
 */
using UnityEngine;

public class ContainerPlatform : MonoBehaviour {
	public Light[] searchLights;

	public void TurnLight(bool _isOn) {
		foreach (Light light in searchLights) {
			light.enabled = _isOn;
		}
	}
}
