/*
 * Bobs the object along local Y around its position at Start, moving up to waveAmplitude either
 * way.
 */
using UnityEngine;

public class BGFX_sineY : MonoBehaviour
{
    public float waveSpeed;
    public float waveAmplitude;

    Vector3 originalValue;

    private Transform myTrans;

    #region Start - Get all required components and set default values
    void Start()
    {
        myTrans         = transform;
        originalValue   = transform.localPosition;
    }
    #endregion

    void Update()
    {
        // Real time since startup is used, so the motion continues even when timeScale is zero.
        myTrans.localPosition = originalValue + new Vector3( 0, waveAmplitude * Mathf.Sin(Time.realtimeSinceStartup * waveSpeed), 0);
    }
}
