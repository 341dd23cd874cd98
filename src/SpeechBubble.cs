/*
 * Follows the Seagull transform every frame, floating 6 units above it, and pops a text bubble in
 * and out with a half-second iTween scale. ShowDialog sets the text, grows the bubble from near
 * zero and plays one of two seagull voice clips at even odds. It shows the A button only when
 * asked and not in hand mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    public Text UI_Text;
    public Transform Seagull;
    public GameObject buttonA;
    GameData GD;
    
    void Start ()
    {
        // HideDialog runs before GD is set, which works because HideDialog uses no GameData.
        HideDialog();
        GD = GameData.GetInstance;
    }

    void Update()
    {
        this.transform.position = new Vector3(Seagull.position.x, Seagull.position.y + 6.0f, Seagull.position.z);
    }

    public void ShowDialog(string _text , bool _showButtonA = false)
    {
        UI_Text.text = _text;
        this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.5f, "easeType", iTween.EaseType.easeOutCirc));

        // Play Voice
        float randChanc = Random.value;
        if (randChanc < 0.5f)
            GD.audio.PlaySE("snd_SeagullTalk1", this.transform.position);
        else
            GD.audio.PlaySE("snd_SeagullTalk2", this.transform.position);

        if(GD.isHandMode)
            buttonA.SetActive(false);
        else
            buttonA.SetActive(_showButtonA);
    }
    public void HideDialog()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.5f, "easeType", iTween.EaseType.easeOutCirc));
        buttonA.SetActive(false);
    }
}
