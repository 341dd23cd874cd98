using UnityEngine;

/// <summary>
/// Wobbles the local rotation around waveAxis by ±waveAmplitude degrees, in real time like
/// BGFX_sineY. Disabling it leaves the last tilt; the buttons using it straighten themselves.
/// </summary>
public class BGFX_sineRotate : MonoBehaviour
{
    public float waveSpeed;
    public float waveAmplitude;
    public Vector3 waveAxis = new Vector3(0, 0, 1);

    Vector3 originalValue;

    private Transform myTrans;

    #region Start - Get all required components and set default values
    void Start()
    {
        myTrans         = transform;
        originalValue   = transform.localEulerAngles;
    }
    #endregion

    void Update()
    {
        // Real time keeps it moving while the game is paused with timeScale 0.
        myTrans.localEulerAngles = originalValue + waveAxis * (waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed));
    }
}
