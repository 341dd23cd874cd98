using UnityEngine;

public class QuitScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Escape quits the app. In the editor Application.Quit does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
