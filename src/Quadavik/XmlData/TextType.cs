namespace Quadavik.XmlData
{
    /// <summary>
    /// Sections of the RegionText rows, in the order of the XML; None is no section.
    /// </summary>
    public enum TextType
    {
        Other,
        Sentence,
        Tip,
        ContainerMode,
        Language,
        Item,
        ItemExplanation,
        Achievemane,
        achieveExplanation,
        Tuto_Arcade,
        Tuto_Survival,
        None,
    }
}
