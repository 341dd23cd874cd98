/*
 * Swings a lever about its x axis between -40 and 40 degrees and reports the new state as it
 * passes the middle. OnPointerClick starts a swing unless one is running. Update moves the angle
 * by speed degrees per second away from previousState's side, fires onClick when the angle changes
 * sign, and stops past the far limit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class leverSystem : MonoBehaviour {

    [Serializable]
    public class LeverClickedEvent : UnityEngine.Events.UnityEvent<bool>
    {

    }
    bool previousState;
    bool currentState;

    //leverSystem 를 끄고 킨다 (on/off)
    [SerializeField]
    leverSystem.LeverClickedEvent onClick = new leverSystem.LeverClickedEvent();

    // Use this for initialization
    void Start () {
        this.transform.localRotation = Quaternion.Euler(movement, 0, 0);
    }
	
    bool moving;
    public float speed;
    float movement = -40;

    // Update is called once per frame
    void Update () {
	    if (moving)
        {
            var lastSign = Mathf.Sign(movement);
            // With speed 80, a swing from -40 crosses zero after 0.5 s and stops after just over 1
            // s. The angle is not clamped, so it ends slightly past 40.
            movement += Time.deltaTime*((previousState == true) ? -1 : 1)*speed;
            this.transform.rotation = Quaternion.Euler(new Vector3(movement, 0, 0));

	        if ((movement > 40 && previousState == false) || (movement < -40 && previousState == true))
            {
                currentState = !previousState;
                moving = false;
            }

            if (Mathf.Sign(movement) != lastSign)
            {
                onClick.Invoke(!previousState);
            }
            this.transform.localRotation = Quaternion.Euler(movement, 0, 0);

        }
    }

    public void OnPointerClick()
    {
        if (!moving)
        {
            previousState = currentState;
            moving = true;
        }
    }
}
