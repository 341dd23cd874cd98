/*
 * Starts an asynchronous load of the scene named by GameData's SceneToLoad as soon as this object
 * starts, yielding each frame until the load finishes; IsLoadGame stops a second call from
 * starting another load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour
{
    AsyncOperation async_operation;
    bool IsLoadGame = false; // to prevent starting the load twice.
    public Text loadingText;

	void Start ()
    {
        StartCoroutine("StartLoad", GameData.GetInstance.sceneManager.SceneToLoad.ToString());
	}

    public IEnumerator StartLoad(string strSceneName)
    {
        if (IsLoadGame == false)
        {
            IsLoadGame = true;
            AsyncOperation async = SceneManager.LoadSceneAsync(strSceneName);
            while (!async.isDone)
            {
                yield return true;
            }
        }
    }
}
