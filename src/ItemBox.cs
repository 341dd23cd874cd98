/*
 * Marks a pickup box as taken once. The first OpenItemBox call plays a bell, flattens the box with
 * an iTween scale and clears its tag; later calls return early.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour
{
    public bool isTaken = false;

	// Use this for initialization
	void Start ()
    {
	
	}

    void Update()
    {

    }

    public void OpenItemBox()
    {
        if (isTaken)
            return;

        print("OpenItemBox called");

        GameData.GetInstance.audio.PlaySE("bell_pause", this.transform.position);

        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(5.0f, 0.1f, 5.0f), "islocal", true, "time", 0.3f));
        this.gameObject.tag = "Untagged";
        isTaken = true;
    }
}
