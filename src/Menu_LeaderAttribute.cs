using Quadavik.LeaderboardSystem;
using UnityEngine;

/// <summary>
/// Fills one leaderboard row; rank, name and score are set independently.
/// </summary>
public class Menu_LeaderAttribute : MonoBehaviour {

    [SerializeField] private TextMesh rank;
    [SerializeField] private TextMesh user;
    [SerializeField] private TextMesh score;

    public void SetAttribute(LeaderData data)
    {
        this.user.text = data.name;
        this.score.text = data.score.ToString();
    }

    public void Rank(int rankNumber)
    {
        // Rank is zero-padded to two digits, so 7 shows as "07".
        rank.text = rankNumber.ToString("00");
    }
    public void Empty()
    {
        // Placeholder for an unfilled row; the rank text is left as it was.
        this.user.text = "- - - - - -";
        this.score.text = "- - - -";
    }
}
