using System.Linq;
using Quadavik.SaveSystem;
using Quadavik.XmlData;
using UnityEngine;
using UnityEngine.UI;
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

    static Text[] Translated(string page)
    {
        return Commands.Find(page).GetComponentsInChildren<TranslationText>().Select(t => t.GetComponent<Text>()).Where(t => t != null).ToArray();
    }

    [Fact]
    public void SwitchingToKoreanChangesEveryTextAndFontAndIsSaved()
    {
        Boot();
        string[] english = Translated("Menu_Main").Select(t => t.text).ToArray();
        Assert.True(english.Length >= 7);
        Do("look Button_Options", "ovr One", "wait 2");
        Do("look Button_Language/Collider_Left", "frames 2", "ovr One", "wait 1"); // English is the first: stays
        Assert.Equal(LANGUAGE.English, GD.regionText.language);
        for (int i = 0; i < 5; i++) Do("look Button_Language/Collider_Right", "frames 2", "ovr One", "wait 1");

        Assert.Equal(LANGUAGE.Korean, GD.regionText.language);
        Assert.Equal(5, SaveDataManager.GetInstance.GetDataToValue<int>(SystemData.DATATYPE.Option, SystemData.OPTION.Languages));
        Assert.Equal("한국어", Play.Text("Button_Language/UI_Text"));
        Assert.All(Translated("Menu_Option"), t => Assert.Equal("BusanFont", t.font.name));

        Do("look none", "key Escape", "wait 2");
        Text[] korean = Translated("Menu_Main");
        Assert.Equal(english.Length, korean.Length);
        Assert.All(korean.Zip(english), p => Assert.NotEqual(p.Second, p.First.text));
        Assert.All(korean, t => Assert.Equal("BusanFont", t.font.name));
    }
}
