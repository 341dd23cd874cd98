/*
 * Pulses the object's scale around its size at Start. The factor 1 + A·sin(t·waveSpeed) + A runs
 * from 1 to 1 + 2·waveAmplitude.
 */
using UnityEngine;

public class BGFX_sineScale : MonoBehaviour
{
	public float waveSpeed;
	public float waveAmplitude;

	Vector3 originalValue;

	private Transform myTrans;

	#region Start - Get all required components and set default values
	void Start()
	{
		myTrans = transform;
		originalValue = transform.localScale;
	}
	#endregion

	void Update()
	{
		// Adding waveAmplitude keeps scaleValue at zero or above, so the object never shrinks
		// below its original size, assuming waveAmplitude is not negative.
		float scaleValue = waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed) + waveAmplitude;
		myTrans.localScale = originalValue * (1+scaleValue);
	}
}
