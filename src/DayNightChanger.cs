using UnityEngine;

/// <summary>
/// Switches the scene between day and night: street lamps, the platforms' search lights and the
/// crane's hand light.
/// </summary>
public class DayNightChanger : MonoBehaviour
{
    public bool isNight { get; private set; }

    /// <summary>
    /// Also called by SendMessage("SetTime", bool).
    /// </summary>
    public void SetTime(bool night)
    {
        isNight = night;

        foreach (StreetLamp lamp in FindObjectsOfType<StreetLamp>())
        {
            lamp.TurnLight(night);
        }
        foreach (ContainerPlatform platform in FindObjectsOfType<ContainerPlatform>())
        {
            platform.TurnLight(night);
        }
        foreach (CraneController crane in FindObjectsOfType<CraneController>())
        {
            crane.SendMessage("SetHandLight", night);
        }
    }
}
