using UnityEngine;

public class Util : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Scales by finalRange / initialRange, with both ranges starting at zero. For example, 5 of 10
    /// mapped to 100 gives 50.
    /// </summary>
    public static float MapToRange(float value, float initialRange, float finalRange)
    {
        float mapped = value;
        mapped /= initialRange;
        mapped *= finalRange;
        return mapped;
    }
}
