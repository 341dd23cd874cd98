using Quadavik.XmlData;
using Xunit;

public class TextTests : GameTest
{
    [Theory]
    [InlineData(TextType.Achievemane, 27, "That Was Enough")] // last row of a section
    [InlineData(TextType.Tuto_Survival, 9999, "Empty")]     // past the last row
    [InlineData(TextType.None, 0, "Empty")]                 // no such section
    public void TextsAreReadBySectionAndIndex(TextType type, int index, string text)
    {
        Boot();
        Assert.Equal(text, GD.regionText.GetText(type, index));
    }
}
