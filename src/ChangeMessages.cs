using UnityEngine;

/// <summary>
/// Message carrying a changed int, such as a score.
/// </summary>
public class IntChangeMessage : StandardMessage
{
    public IntChangeMessage(GameObject source, string name, string value, int changedInt) : base(source, name, value)
    {
        ChangedInt = changedInt;
    }

    public int ChangedInt { get; set; }
}

/// <summary>
/// Message carrying a changed float, such as the item timer's remaining part.
/// </summary>
public class FloatChangeMessage : StandardMessage
{
    public FloatChangeMessage(GameObject source, string name, string value, float changedFloat) : base(source, name, value)
    {
        ChangedFloat = changedFloat;
    }

    public float ChangedFloat { get; set; }
}
