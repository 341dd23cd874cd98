/*
 * Runs per-frame input and device upkeep on an object kept across scene loads. Awake takes the
 * GameData and controller singletons, and Start recenters tracking and starts the Updates
 * coroutine. Updates waits out the Start scene, then each frame checks the recenter buttons,
 * clears the vibration values, handles the screenshot key and tracks whether a tracked remote is
 * connected. A remote change switches GameData's input type through the scene's CameraHolder and
 * shows a popup through ShowMessagePopup, which other callers can use too. Save data is written
 * when the application quits.
 */
using UnityEngine;
using UnityEngine.VR;
using System.IO;
using System.Text;
using System.Collections;

using Controller = Quadavik.Controller;
using XmlData = Quadavik.XmlData;
using INPUTTYPE = Quadavik.Game.INPUTTYPE;

public class GameDataWorker : MonoBehaviour {
	const float CHANGE_TIME = 3.0f;
	GameData GD;

	Controller.CustomController control;
	UI_MessagePopup showPopup;

	string[] connectedControllers;
	bool beforeConnected = false;
	public float vibrationL;
	public float vibrationR;
	float controllerChangeTimer = 0f;

	private void Awake () {
		// Keeps this object, its coroutine and its singleton references alive through scene
		// changes.
		DontDestroyOnLoad (gameObject);

		GD = GameData.GetInstance;
		control = Controller.CustomController.GetInstance;
	}
	private void Start () {
		InputTracking.Recenter ();
		StartCoroutine (Updates ());
	}

	private void OnApplicationQuit () {
		// Writes save data when the application quits.
		SaveDataManager.GetInstance.Save ();
	}

	IEnumerator Updates () {
		while (GD.IsOnScene (SCENENAME.Start)) {
			yield return null;
		}
		while (true) {
			CheckInput ();
			Vibrate ();
			ScreenShot ();
			// A remote still marked connected that has dropped out, with no active controller,
			// must stay that way for CHANGE_TIME seconds before input is forced back to touch. Any
			// other frame resets the timer.
			if (IsRemoteConnected () == false && GD.isRemoteConnected == true && OVRInput.GetActiveController () == OVRInput.Controller.None) {
				controllerChangeTimer += Time.deltaTime;
				if (controllerChangeTimer > CHANGE_TIME) {
					CheckRemoteController (true);
				}
			} else {
				controllerChangeTimer = 0;
			}

			if (GD.platform == PLATFORM.Oculus) {
				CheckRemoteController (false);
			}

			yield return null;
		}
	}
	public void OnOffScript (Behaviour script) {
		StartCoroutine (_OnOffScript (script));
	}
	/// <summary>
	/// Turns the behaviour off and back on at the end of the frame.
	/// </summary>
	IEnumerator _OnOffScript (Behaviour script) {
		script.enabled = false;
		yield return new WaitForEndOfFrame ();
		script.enabled = true;
	}
	/// <summary>
	/// Acts when the remote connection differs from the last seen state while one of the listed
	/// controllers is active, or whenever forced. Because &amp;&amp; binds tighter than ||, the
	/// force flag alone is enough. beforeConnected then stores the new state, so the same change is
	/// not handled twice.
	/// </summary>
	void CheckRemoteController (bool _forceToTouchpad = false) {
		OVRInput.Controller _activeController = OVRInput.GetActiveController ();
		if (beforeConnected != IsRemoteConnected () &&
			(_activeController == OVRInput.Controller.RTrackedRemote ||
				_activeController == OVRInput.Controller.LTrackedRemote ||
				_activeController == OVRInput.Controller.Touchpad ||
				_activeController == OVRInput.Controller.Touch ||
				_activeController == OVRInput.Controller.RTouch ||
				_activeController == OVRInput.Controller.LTouch) ||
			_forceToTouchpad) {
			if (_forceToTouchpad) {
				GD.isRemoteConnected = false;
			} else {
				GD.isRemoteConnected = (IsRemoteConnected ());
			}
			beforeConnected = GD.isRemoteConnected;

			CameraHolder _camera = GameObject.FindObjectOfType<CameraHolder> ();
			string _title = string.Empty;
			string _content = string.Empty;

			print ("GD.isRemoteConnected : " + GD.isRemoteConnected);
			// Both cases use the same title text; they differ in content and input scheme.
			if (GD.isRemoteConnected) {
				_title = GD.regionText.GetText (XmlData.TextType.Other, 43);
				_content = GD.regionText.GetText (XmlData.TextType.Other, 71);
				GD.inputType = _camera.SetInputScheme (INPUTTYPE.Remote);
			} else {
				_title = GD.regionText.GetText (XmlData.TextType.Other, 43);
				_content = GD.regionText.GetText (XmlData.TextType.Other, 72);
				GD.inputType = _camera.SetInputScheme (INPUTTYPE.Touch);
			}

			// No popup is shown during the Start scene, though the input type is still switched.
			if (GD.IsOnScene (SCENENAME.Start) == false) {
				ShowMessagePopup (_title, _content);
			}
		}
	}

	bool IsRemoteConnected () {
		bool _isConnect = false;

		if ((OVRInput.GetConnectedControllers () & OVRInput.Controller.LTrackedRemote) != 0) {
			_isConnect = true;
		}
		if ((OVRInput.GetConnectedControllers () & OVRInput.Controller.RTrackedRemote) != 0) {
			_isConnect = true;
		}

		return _isConnect;
	}
	void CheckInput () {
		// Recenters when one stick is held and the other pressed this frame, or when Back is
		// pressed.
		if (control.IsPressed (Controller.CButton.LeftStick) && control.WasPressed (Controller.CButton.RightStick) ||
			control.WasPressed (Controller.CButton.LeftStick) && control.IsPressed (Controller.CButton.RightStick) ||
			control.WasPressed (Controller.CButton.Back)
		) {
			Recenter ();
		}
	}
	void ScreenShot () {
		if (Input.GetKeyDown (KeyCode.F12)) {
			string imagePath = "Data/ScreenShot/";
			if (!Directory.Exists (imagePath)) {
				Directory.CreateDirectory (imagePath);
			}

			// Finds the highest serial among existing images. Each path is cut at its first dot,
			// and the first 36 characters are dropped: the length of the folder plus the
			// QUADAVIK_Screenshot_ prefix. For example, Data/ScreenShot/QUADAVIK_Screenshot_12.png
			// leaves 12, so the next file is number 13. Names that do not parse are skipped, and
			// an empty folder gives 1.
			string[] imagePathes = Directory.GetFiles (imagePath, "*.png");
			string[] nameSemantics = null;
			string[] separator = { "." };
			System.StringSplitOptions option = System.StringSplitOptions.None;
			int _serial = 0;
			for (int i = 0; i < imagePathes.Length; i++) {
				nameSemantics = imagePathes[i].Split (separator, option);
				// QUADAVIK_Screenshot_000
				if (nameSemantics[0].Length > 36) {
					StringBuilder strBuffer = new StringBuilder ();
					strBuffer.Append (nameSemantics[0]);
					strBuffer.Remove (0, 36);
					string serialText = strBuffer.ToString ().Trim ();
					int fileSerial = 0;
					if (int.TryParse (serialText, out fileSerial) == true) {
						if (_serial < fileSerial) {
							_serial = fileSerial;
						}
					}
				}
			}
			_serial++; //마지막 넘버 체크후 ++해서 뒤에 이름 붙여줌.

			string fileName = "QUADAVIK_Screenshot_" + _serial.ToString () + ".png";
			GD.audio.PlaySE ("snd_Switch", Camera.main.transform.position, 1f);
			Debug.Log ("Screentshot " + fileName);
			Application.CaptureScreenshot (imagePath + fileName);
		}
	}

	void Vibrate () {
		vibrationL = 0;
		vibrationR = 0;
	}

	/// <summary>
    /// Message Popup을 보이게 한다
    /// </summary>
    /// <param name="_title">Title.</param>
    /// <param name="_content">Content.</param>
    /// <param name="_skippable">If set to <c>true</c> skippable.</param>
    /// <param name="_SoundToPlay"> </param>
	public void ShowMessagePopup (string _title, string _content, bool _skippable = true, string _SoundToPlay = "") {
		// Only one popup is kept: the previous one is hidden before a new one is made.
		if (showPopup != null) {
			showPopup.HidePopup ();
		}
		
		Transform anchor = this.transform;
		float _forward = 0;
		if (GD.IsOnScene (SCENENAME.CS_Main)) {
			anchor = Object.FindObjectOfType<MenuManager> ().transform;
			_forward = SystemValues.forwardPopupInMain;
		} else if (GD.IsOnScene (SCENENAME.CS_Game)) {

			anchor = Object.FindObjectOfType<GameController> ().transform;
			_forward = SystemValues.forwardPopupInGame;
		}

		// The popup sits at the anchor's x and z at height 0, moves forward along its own facing
		// by the scene's offset, then turns 180 degrees. Outside the main and game scenes the
		// anchor is this object, with no offset.
		GameObject popup = Object.Instantiate (GD.factory.UIEffects[1], new Vector3 (anchor.position.x, 0, anchor.position.z), anchor.rotation);
		Transform popupTransform = popup.transform;
		popupTransform.Translate (Vector3.forward * _forward);
		popupTransform.Rotate (Vector3.up * 180f);

		showPopup = popup.GetComponent<UI_MessagePopup> ();
		// Arguments are passed in a fixed order: title, content, skippable flag, sound name.
		showPopup.SetMessagePopup (new System.Object[] { _title, _content, _skippable, _SoundToPlay });
	}
	/// <summary>
	/// Always recenters Unity's tracking. On Steam it also resets the seated zero pose and switches
	/// to seated tracking. In the game scene in hand mode, it asks GameController to readjust
	/// position.
	/// </summary>
	public void Recenter () {
		InputTracking.Recenter ();

		switch (GD.platform) {
			case PLATFORM.Oculus:break;
			case PLATFORM.Steam: {
					Valve.VR.OpenVR.System.ResetSeatedZeroPose ();
					Valve.VR.OpenVR.Compositor.SetTrackingSpace (Valve.VR.ETrackingUniverseOrigin.TrackingUniverseSeated);
					break;
				}
		}

		if (GD.IsOnScene (SCENENAME.CS_Game) && GD.isHandMode) { //핸드모드에서만 중심잡기 허용.
			Object.FindObjectOfType<GameController> ().MediatePosition ();
		}
	}
}
