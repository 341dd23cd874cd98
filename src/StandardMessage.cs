/*
 * Carries a message made of a source object, a name and a value; ListMessage adds a list position
 * and length.
 */
using UnityEngine;

public class StandardMessage
{
    public GameObject MessageSource;
    public string MessageName;
    public string MessageValue;

    public StandardMessage(GameObject source, string name, string value)
    {
        MessageSource = source;
        MessageName = name;
        MessageValue = value;
    }
}

public class ListMessage : StandardMessage
{
    public ListMessage(GameObject source, string name, string value, int index, int length) : base(source, name, value)
    {
        // Index and Length are stored exactly as given, with no range check.
        Index = index; Length = length;
    }

    public int Index { get; set; }
    public int Length { get; set; }
}
