using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Moves between scenes: fades out, then loads the Loading scene, whose SceneLoading loads
/// SceneToLoad. Lives in the Start scene and is kept across loads.
/// </summary>
public class ScenesManager : MonoBehaviour
{
    public SCENENAME SceneToLoad { get; private set; }

    FullScreenFadeAnimation fade;
    bool isLoading = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        fade = FindObjectOfType<FullScreenFadeAnimation>();
    }

    /// <summary>
    /// Fades out over time and then loads the scene. The wait is in real time, so it also works
    /// while the game is paused. A call while a change is under way is ignored.
    /// </summary>
    public void NextScene(SCENENAME scene, float time)
    {
        if (isLoading) return;
        StartCoroutine(NextSceneProcess(scene, time));
    }

    IEnumerator NextSceneProcess(SCENENAME scene, float time)
    {
        isLoading = true;
        if (fade != null) fade.FadeOut(time);
        yield return new WaitForSecondsRealtime(time);

        SceneToLoad = scene;
        isLoading = false;
        SceneManager.LoadScene(SCENENAME.Loading.ToString());
    }

    public void FadeIn(float time)
    {
        if (fade != null) fade.FadeIn(time);
    }
}
