/*
 * Tweens this object's Light intensity from _from to _to over _time each time it is enabled;
 * iTween calls SetIntensity by name every update, and Awake caches the Light beforehand.
 */
using UnityEngine;

public class explosionEffect : MonoBehaviour
{

    Light _light;
    public float _from;
    public float _to;
    public float _time;
    // Use this for initialization
    void Awake()
    {
        _light = GetComponent<Light>();
    }

    void OnEnable()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", _from
                , "to", _to
                , "time", _time
                , "onupdate", "SetIntensity"));
    }
    // update the light intensity value.
    void SetIntensity(float _value)
    {
        _light.intensity = _value;
    }
}
