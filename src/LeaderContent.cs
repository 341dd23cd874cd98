/*
 * Fills one leaderboard row or clears it. SetAttribute writes rank, name and score into the three
 * serialized Text fields and shows the name image tinted by ownership. Blank empties the texts and
 * hides that image.
 */
using UnityEngine;
using Quadavik;
using UnityEngine.UI;

public class LeaderContent : MonoBehaviour {

    [SerializeField]
    private Text txt_Rank;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_Score;
    [SerializeField]
    private Image img_Name;

    void Start()
    {
        gameObject.SetActive(true);
    }

    string TransModeName(CONTAINERMODE mode)
    {
        string shortName = string.Empty;

        switch (mode)
        {
            case CONTAINERMODE.BASIC:
                shortName = "BSC";
                break;
            case CONTAINERMODE.EXPLOSIVE:
                shortName = "EXP";
                break;
            case CONTAINERMODE.RUBBERY:
                shortName = "RUB";
                break;
            case CONTAINERMODE.MIXED:
                shortName = "MIX";
                break;
        }

        return shortName;
    }

    /// <summary>
    /// A name longer than 12 characters is cut to its first 12, so a 15-character name shows only
    /// its first 12. The image turns green when isMine marks the local player's entry and red
    /// otherwise.
    /// </summary>
    public void SetAttribute(int rank, string name, int score, CONTAINERMODE containerMode, COLORMODE colorMode, bool isMine)
    {
        txt_Rank.text = rank.ToString();
        if (name.Length > 12) //oculus name range
            txt_name.text = name.Substring(0, 12);
        else
            txt_name.text = name;
        txt_Score.text = score.ToString();
        img_Name.enabled = true;
        img_Name.color = isMine? Color.green : Color.red;
    }

    /// <summary>
    /// Clears all three texts, then resets the image to red and hides it, so an unused slot shows
    /// nothing.
    /// </summary>
    public void Blank()
    {
        txt_Rank.text = string.Empty;
        txt_name.text = string.Empty;
        txt_Score.text = string.Empty;
        img_Name.color = Color.red;
        img_Name.enabled = false;
    }
}
