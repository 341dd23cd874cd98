/*
 * Plays a short press animation on a UI Image. Play starts the Button coroutine only when isPlay
 * is false, and isPlay stays set until the sequence ends, so repeated presses are ignored
 * meanwhile. OnDisable sets the color back to white and clears isPlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//============================================================================
[RequireComponent(typeof(Image))]
public class BGFX_Button : MonoBehaviour
{
    Image uiImage = null;
    Transform myTransform;

    #region Awake/OnDisable - Get all required components and set default values
    void Awake()
    {
        myTransform     = transform;
        uiImage = GetComponent<Image>();
    }

    void OnDisable()
    {
        StopCoroutine(Button());
        uiImage.color = Color.white;
        isPlay = false;
    }
    #endregion

    #region Button Function - Handling the selected function

    public void Play()
    {
        if (!isPlay)
        {
            isPlay = true;
            StartCoroutine(Button());
        }
    }

    bool isPlay = false;

    /// <summary>
    /// Each step waits 0.01 seconds. From a scale of 1 the steps give 0.7, then 1.0, then 1.2, then
    /// a fixed 1, so the object always ends at unit scale. The tint stays until OnDisable.
    /// </summary>
    IEnumerator Button()
    {
        yield return new WaitForSeconds(0.01f);
        myTransform.localScale -= new Vector3(0.3f, 0.3f, 0.3f);

        yield return new WaitForSeconds(0.01f);
        uiImage.color = new Color(1, 0.808f, 0, 1);
        myTransform.localScale += new Vector3(0.3f, 0.3f, 0.3f);

        yield return new WaitForSeconds(0.01f);
        myTransform.localScale += new Vector3(0.2f, 0.2f, 0.2f);

        yield return new WaitForSeconds(0.01f);
        myTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        isPlay = false;
        yield break;
    }
    #endregion
}
