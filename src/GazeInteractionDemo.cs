/*
 * Stores a gaze dwell delay set through SetNewGazeInteractionDelay and passes it to the assigned
 * input module only when ApplyNewGazeInteractionDelay is called. Start tells the scene's
 * OVRPlayerController to skip mouse rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/**
 * Demo for gaze Dwell activation
 */
public class GazeInteractionDemo : MonoBehaviour 
{
	public GazeInteractionInputModule gazeInputModule;

	private float 	newGazeInteractionDelay;
    // Use this for initialization
    void Start () {
        FindObjectOfType<OVRPlayerController>().SetSkipMouseRotation(true);
    }
	
	public void SetNewGazeInteractionDelay(float delay) 
	{
		newGazeInteractionDelay = delay;
	}

	public void ApplyNewGazeInteractionDelay() 
	{
		gazeInputModule.SetActivationDwellTime(newGazeInteractionDelay);
	}
}
