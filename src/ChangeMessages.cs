using UnityEngine;

/// <summary>
/// Message carrying a changed int, such as a score.
/// </summary>
public class IntChangeMessage : StandardMessage
{
    public IntChangeMessage(GameObject s, string n, string v, int i) : base(s, n, v)
    {
        ChangedInt = i;
    }

    public int ChangedInt { get; set; }
}

/// <summary>
/// Message carrying a changed float, such as the item timer's remaining part.
/// </summary>
public class FloatChangeMessage : StandardMessage
{
    public FloatChangeMessage(GameObject s, string n, string v, float f) : base(s, n, v)
    {
        ChangedFloat = f;
    }

    public float ChangedFloat { get; set; }
}
