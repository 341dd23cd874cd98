/*
 * Loads the Start scene on Awake when no GameDataWorker exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneStarter : MonoBehaviour {

	void Awake() {
		if (FindObjectOfType<GameDataWorker>() == null) SceneManager.LoadScene(SCENENAME.Start.ToString());
	}
}
