using UnityEngine;

/**
 * Marks a GameObject as a gaze target.
 * 
 * If you want to make events react to Gaze you must 
 * add the GazeInteractionInputModule to your EventSystem
 */
public class GazeInteractionReceiver : MonoBehaviour {//ㅀ GazeInteractionReceiver 클래스를 삭제할 경우 GazeInteractionInputModule가 동작하지 않음

}
