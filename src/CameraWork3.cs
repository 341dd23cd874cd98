/*
 * Exposes four Inspector fields; Start and SetValue have empty bodies, so nothing runs.
 */
using UnityEngine;

public class CameraWork3 : MonoBehaviour {
    public float from;
    public float to;
	public float time;
	public bool islocal;

    void Start () {
    }

    private void SetValue(float value)
    {
    }
}
