using UnityEngine;

/// <summary>
/// Message with its source object, a name and a string value.
/// </summary>
public class StandardMessage
{
    public GameObject MessageSource;
    public string MessageName;
    public string MessageValue;

    public StandardMessage(GameObject s, string n, string v)
    {
        MessageSource = s;
        MessageName = n;
        MessageValue = v;
    }
}

/// <summary>
/// Adds an index and length for messages that refer to a place in a list.
/// </summary>
public class ListMessage : StandardMessage
{
    public ListMessage(GameObject s, string n, string v, int i, int l) : base(s, n, v)
    {
        Index = i; Length = l;
    }

    public int Index { get; set; }
    public int Length { get; set; }
}
