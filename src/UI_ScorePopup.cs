/*
 * Shows a "+score" label that rises 5 units over one second. It then fades out over a second and
 * destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_ScorePopup : MonoBehaviour {

    public Text UI_Text;

    public void SetScorePopup(float _score)
    {
        StartCoroutine(ScorePopupProcess(_score));
    }
    IEnumerator ScorePopupProcess(float _score)
    {
        UI_Text.text = "+" + _score.ToString();
        iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, 5, 0), "time", 1f));
        yield return new WaitForSeconds(1f);
        // iTween calls SetAlpha by name on each update, passing values from 1 down to 0.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "onupdate", "SetAlpha"));
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    void SetAlpha(float _value)
    {
        UI_Text.color = new Color(UI_Text.color.r, UI_Text.color.g, UI_Text.color.b, _value);
    }
}
