/*
 * Fades the screen to or from black by tinting a sprite among the main camera's children. Each
 * fade sets a starting color, then has iTween animate a value between 0 and 1 over the given
 * seconds, passing it by name to SetScreenBlackAlpha on each update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FullScreenFadeAnimation : MonoBehaviour
{
    private SpriteRenderer BlackFadeSprite;

    void Awake() {
        // Keeping this object across scene loads lets a tween running on it continue.
        DontDestroyOnLoad(gameObject);
        BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
    }

    public void FadeIn(float time) {
        StartCoroutine(FadeInProcess(time));
    }

    IEnumerator FadeInProcess(float time) {
        SetScreenOverlayColor(new Color(0f, 0f, 0f, 1f));

        // Alpha runs from 1, fully black, down to 0, fully clear.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", time, "onupdate", "SetScreenBlackAlpha"));

        yield return null;
    }

    public void FadeOut(float time, bool fadeAudio = true) {
        SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "SetScreenBlackAlpha"));
    }

    public void SetScreenBlackAlpha(float value) {
        // Looked up on each call because the main camera can change between scenes; with no sprite
        // found, nothing happens.
        BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
        if (BlackFadeSprite != null) {
            BlackFadeSprite.color = new Color(0f, 0f, 0f, value);
        }
    }

    public void SetScreenOverlayColor(Color cColor) {
        BlackFadeSprite = Camera.main.GetComponentInChildren<SpriteRenderer>();
        if(BlackFadeSprite != null) {
            BlackFadeSprite.color = cColor;
        }
    }

    public void SetBGMVolume(float value) {
    }
}
