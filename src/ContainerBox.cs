/*
 * Drives one container box, both a physics box in play and a static background box. Init, after
 * Awake has cached the game data, controller, rigidbody and both colliders, takes random type,
 * item and color from the controller, in that order: the type and item setters pick the visible
 * model and the renderers, and the color setter then paints those renderers. Once the box has left
 * the container trigger area, its first hit on a "Ground"-tagged object reports the landing to the
 * controller and turns the box itself into ground. Hand contacts vibrate the controllers, report
 * touches and apply the active item. Two coroutines track the box's floor band and its highest
 * point.
 */
using System.Collections;
using Quadavik.Game;
using Quadavik.SaveSystem;
using UnityEngine;

public class ContainerBox : MonoBehaviour {
	/// <summary>
	/// Half-width of the Floor struct's height band, in local units.
	/// </summary>
	private const float distance = 1f;

	[System.NonSerialized]
	public bool hasExploded;

	[SerializeField]
	private ParticleSystem containerPS;

	[SerializeField]
	private GameObject[] Containers;

	[SerializeField]
	private PhysicMaterial[] physicsMaterials;

	[SerializeField]
	private GameObject GO_Smoke;

	private MeshRenderer[] currentContainerRenderers;

	[SerializeField]
	private ContainerType _containerType;

	[SerializeField]
	private ColorType _colorType;

	[SerializeField]
	private ContainerItemType _itemType;

	private int boxNum;

	private int _currentFloor;

	private int pingPong;

	[System.NonSerialized]
	public bool isTouchedHand;

	[System.NonSerialized]
	public bool isHitGround;

	[System.NonSerialized]
	public bool wasColorHiddenByFloorLock;

	private bool isInWater;

	[System.NonSerialized]
	public bool isInsideTriggerArea = true;

	private GameData GD;

	private GameController GC;

	private Transform myTransform;

	private Collider collider1;

	private Collider collider2;

	private Rigidbody rigid;

	private Floor floor;

	/// <summary>
	/// Setting the type shows only the child whose index equals the enum value. Rubber gets
	/// physicsMaterials[1] and every other type gets [0]. The renderers are then re-read, so a
	/// later color change paints the newly shown model.
	/// </summary>
	public ContainerType containerType {
		get {
			return _containerType;
		}
		set {
			_containerType = value;
			for (int i = 0; i < Containers.Length; i++) {
				Containers[i].SetActive((int)_containerType == i);
			}
			switch (_containerType) {
			default:
				GetComponent<Collider>().material = physicsMaterials[0];
				break;
			case ContainerType.Rubber:
				GetComponent<Collider>().material = physicsMaterials[1];
				break;
			}
			SetCurrentContainerRenderers();
		}
	}

	public ColorType colorType {
		get {
			return _colorType;
		}
		set {
			_colorType = value;
			SetColorType(_colorType);
		}
	}

	public ContainerItemType itemType {
		get {
			return _itemType;
		}
		// Containers[4] is the item model. Good and Bad hide the Normal model and show it, while
		// Normal leaves the models as they are.
		set {
			_itemType = value;
			GameObject itemModel = Containers[4];
			switch (_itemType) {
			case ContainerItemType.Good:
				Container(ContainerType.Normal).SetActive(false);
				itemModel.SetActive(true);
				break;
			case ContainerItemType.Bad:
				Container(ContainerType.Normal).SetActive(false);
				itemModel.SetActive(true);
				break;
			case ContainerItemType.Normal:
				break;
			}
			SetCurrentContainerRenderers();
		}
	}

	public int m_iCurrentFloor {
		get {
			return _currentFloor;
		}
		// Kept in 1..MAX_CONTAINER_FLOOR. Floor writes CeilToInt(y*0.25), so y=0 gives 0 and is
		// stored as 1, and y=5 gives 2.
		set {
			_currentFloor = Mathf.Clamp(value, 1, SystemValues.MAX_CONTAINER_FLOOR);
		}
	}

	private void Awake() {
		GD = GameData.GetInstance;
		GC = Object.FindObjectOfType<GameController>();
		rigid = GetComponent<Rigidbody>();
		// The object needs at least two colliders. collider1 doubles as the "still removable" flag
		// that RemoveContainer clears.
		collider1 = GetComponents<Collider>()[0];
		collider2 = GetComponents<Collider>()[1];
		myTransform = transform;
		if (GD.isTutorial) {
			FreezeBox(true);
		}
	}

	private GameObject Container(ContainerType type) {
		return Containers[(int)type];
	}

	public void Init(bool isActive, int boxNum) {
		if (!GD.IsOnScene(SCENENAME.CS_Game)) {
			return;
		}
		if (isActive) {
			this.boxNum = boxNum;
			StartCoroutine(FloorUpdate());
			StartCoroutine(CheckToTheMoon());
			containerType = GC.GetRandomContainer();
			if (containerType == ContainerType.Normal) {
				itemType = GC.GetRandomItem();
			}
			colorType = GC.GetRandomColor();
		}
		else {
			// The type setter filled the renderers from the model's root only. This replaces them
			// with all child renderers before the color is set.
			containerType = ContainerType.Background;
			currentContainerRenderers = Container(containerType).GetComponentsInChildren<MeshRenderer>();
			float value = Random.value;
			// Roughly thirds: below 0.33, from 0.33 to below 0.66, and the rest.
			if (value < 0.33f) {
				colorType = ColorType.Red;
			}
			else if (0.33 <= value && value < 0.66) {
				colorType = ColorType.Green;
			}
			else {
				colorType = ColorType.Blue;
			}
			enabled = false;
		}
	}

	private void OnCollisionEnter(Collision c) {
		string hitTag = c.gameObject.tag;
		// Only boxes outside the container area count ground hits. Any tag starting with "Ground"
		// qualifies, including landed boxes.
		if (!isInsideTriggerArea && hitTag.StartsWith("Ground")) {
			if (hitTag.EndsWith("Truck")) {
				c.gameObject.GetComponent<SWS.splineMove>().Stop();
				c.gameObject.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
				GD.audio.PlaySE("snd_Honk", c.gameObject.transform.position, 1f);
				// Untagging stops the same truck from reacting to later hits.
				c.gameObject.tag = "Untagged";
			}
			if (wasColorHiddenByFloorLock) {
				SetColorType(colorType);
			}
			// hitScore stays 100 when the box had already landed, so repeat bounces fall in the 0..1030
			// band and show the small effect.
			float hitScore = 100f;
			if (!isHitGround) {
				isHitGround = true;
				// The landed box becomes ground for boxes that fall on it later.
				tag = "Ground";
				transform.parent = null;
				if (GC.selectedContainer == this) {
					GC.SelectContainer(null);
				}
				hitScore = GC.OnContainerHitGround(this);
				if (GC.isGameOver && containerType.Equals(ContainerType.GasTank)) {
					ExplodeGasTank();
				}
				// Item boxes are destroyed on landing, after their destruction and crash sounds
				// start.
				if (itemType != 0) {
					Containers[4].SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
					GD.audio.PlaySE("Crash_000", myTransform.position, 1f);
					GD.audio.PlaySE("Crash_001", myTransform.position, 1f);
					Object.Destroy(gameObject);
				}
			}
			// The offset falls in -0.3..0.3 (a value of 0.5 gives 0), and in water it falls in
			// -0.6..0.
			float pitchOffset = Random.value * 0.1f * 6f - 0.3f;
			if (isInWater) {
				pitchOffset -= 0.3f;
			}
			if (containerType.Equals(ContainerType.Rubber)) {
				GD.audio.PlaySE("snd_Rubber_Drop", myTransform.position, 1f + pitchOffset);
			}
			else if (Random.value < 0.5f) {
				GD.audio.PlaySE("Crash_000", myTransform.position, 1f + pitchOffset);
			}
			else {
				GD.audio.PlaySE("Crash_001", myTransform.position, 1f + pitchOffset);
			}
			if (containerType == ContainerType.Background) {
				return;
			}
			if (GC.STATE == GameSystem.GameState.GAMEOVER || GC.STATE == GameSystem.GameState.CLEAR) {
				return;
			}
			if (!isInWater) {
				// Scores in (0,1030] show effect 3, except for rubber. Scores in (1030,1070] show
				// effect 4 with a spark sound. Anything else, including zero or negative, shows
				// effect 5.
				if (0f < hitScore && hitScore <= 1030f) {
					if (!containerType.Equals(ContainerType.Rubber)) {
						GD.factory.PlayGameEffect(3, c.contacts[0].point, Quaternion.identity);
					}
				}
				else if (1030f < hitScore && hitScore <= 1070f) {
					GD.factory.PlayGameEffect(4, c.contacts[0].point);
					GD.audio.PlaySE("snd_Spark2", c.contacts[0].point, 1f);
				}
				else {
					GD.factory.PlayGameEffect(5, c.contacts[0].point);
					GD.audio.PlaySE("snd_Spark3", c.contacts[0].point, 1f);
				}
			}
		}
		else if (c.gameObject.name.StartsWith("Hand")) {
			bool isLeftHand = c.gameObject.name.Equals("HandL");
			bool isRightHand = c.gameObject.name.Equals("HandR");
			switch (GD.platform) {
			case PLATFORM.Oculus:
				GC.CC.VibrateOculusTouch(isLeftHand, isRightHand, 0.5f, 1);
				break;
			case PLATFORM.Steam:
				GC.CC.VibrateHTCVive(isLeftHand, isRightHand, 1f, 3);
				break;
			}
			float value = Random.value;
			if (containerType.Equals(ContainerType.Rubber)) {
				if (value < 0.5f) {
					GD.audio.PlaySE("snd_Push_Rubber1", myTransform.position, 1f);
				}
				else {
					GD.audio.PlaySE("snd_Push_Rubber2", myTransform.position, 1f);
				}
			}
			else if (value < 0.5f) {
				GD.audio.PlaySE("Push_000", myTransform.position, 1f);
			}
			else {
				GD.audio.PlaySE("Push_001", myTransform.position, 1f);
			}
			// Sounds and vibration still play for landed boxes, but game logic stops here.
			if (isHitGround) {
				return;
			}
			if (!GD.isTutorial) {
				GC.OnContainerTouchStart();
			}
			// Counts pushes on a box that is already outside the area and not yet landed, outside
			// hand mode.
			if (!GD.isHandMode && !isInsideTriggerArea && !tag.Equals("Ground")) {
				pingPong++;
			}
			else if (isInsideTriggerArea) {
				GC.TouchedContainer(boxNum);
			}
			switch (GC.activeItem) {
			case GameSystem.ItemType.FREEZE:
				rigid.isKinematic = true;
				GC.CC.SendMessage("ResetItemEffect");
				break;
			// The removal starts a coroutine that destroys the box, so the gas tank check below is
			// skipped.
			case GameSystem.ItemType.REMOVE:
				RemoveContainer();
				return;
			case GameSystem.ItemType.HAND:
				break;
			}
			// RemoveContainer disabled this collider, so a box being removed ignores further
			// touches.
			if (!collider1.enabled) {
				return;
			}
			switch (containerType) {
			case ContainerType.Normal:
				break;
			case ContainerType.GasTank:
				ExplodeGasTank();
				GC.OnGasTankTouch(this);
				break;
			}
		}
	}

	private void OnTriggerEnter(Collider c) {
		if (!isInsideTriggerArea && c.gameObject.name.StartsWith("ContainerBoxContainer")) {
			isInsideTriggerArea = true;
			GC.OnChangeBoxState(GameController.BOXSTATE.GoBackArea);
		}
		else if (c.gameObject.CompareTag("Water")) {
			isInWater = true;
			float pitchOffset = Random.value * 0.1f * 6f - 0.3f;
			GameData.GetInstance.audio.PlaySE("snd_WaterSplash", myTransform.position, 1f + pitchOffset);
			// The splash is placed at height 0 under the box.
			GD.factory.PlayGameEffect(7, new Vector3(myTransform.position.x, 0f, myTransform.position.z));
		}
	}

	private void OnTriggerExit(Collider c) {
		if (isInsideTriggerArea && c.gameObject.name.StartsWith("ContainerBoxContainer")) {
			isInsideTriggerArea = false;
			transform.parent = null;
			GC.OnChangeBoxState(GameController.BOXSTATE.OutOfArea);
		}
		else if (c.gameObject.CompareTag("Water")) {
			isInWater = false;
		}
		else if (c.gameObject.CompareTag("Sky")) {
			// A box that leaves the sky volume is moved back to the world origin.
			transform.position = Vector3.zero;
		}
	}

	public void SetCurrentContainerRenderers() {
		// Item boxes paint every renderer under the item model. Other boxes paint only the
		// renderers on the type's root object.
		if (itemType != 0) {
			currentContainerRenderers = Containers[4].GetComponentsInChildren<MeshRenderer>();
			return;
		}
		currentContainerRenderers = Container(containerType).GetComponents<MeshRenderer>();
	}

	public void SetTouchState(int touchNum) {
		if (!isHitGround && isInsideTriggerArea) {
			// Only one box, the one whose boxNum matches, is marked as touched. Landed boxes and
			// boxes outside the area keep their last value.
			isTouchedHand = touchNum.Equals(boxNum);
		}
	}

	private void SetColorType(ColorType _colorType) {
		for (int i = 0; i < currentContainerRenderers.Length; i++) {
			currentContainerRenderers[i].material = GD.GetMaterialToContainer(_colorType, containerType.Equals(ContainerType.Background), containerType.Equals(ContainerType.Rubber), (int)itemType);
		}
	}

	private void HideColorType(bool isLock = false) {
		SetColorType(ColorType.Grey);
		if (isLock) {
			wasColorHiddenByFloorLock = true;
		}
	}

	/// <summary>
	/// Without unlock it reapplies the color unless a floor lock hid it. With unlock it reveals a
	/// locked color with sound and particles, except while the BLIND item is active. In that case
	/// the box stays grey, but the lock flag is still cleared, so the landing path no longer
	/// restores it.
	/// </summary>
	private void RestoreColorType(bool isUnlock = false) {
		if (!wasColorHiddenByFloorLock && !isUnlock) {
			SetColorType(colorType);
		}
		if (wasColorHiddenByFloorLock && isUnlock) {
			if (GC.activeItem != GameSystem.ItemType.BLIND) {
				GD.audio.PlaySE("snd_UseItem", transform.position, 1.2f);
				containerPS.Emit(50);
				SetColorType(colorType);
			}
			wasColorHiddenByFloorLock = false;
		}
	}

	/// <summary>
	/// Follows the hand-touch path, but without the item, landing and collider checks.
	/// </summary>
	public void OnSelected() {
		GD.audio.PlaySE("snd_UseItem", transform.position, 1.2f);
		containerPS.Emit(50);
		if (!GD.isTutorial) {
			GC.OnContainerTouchStart();
		}
		if (isInsideTriggerArea) {
			GC.TouchedContainer(boxNum);
		}
		switch (containerType) {
		case ContainerType.Normal:
			break;
		case ContainerType.GasTank:
			ExplodeGasTank();
			GC.OnGasTankTouch(this);
			break;
		}
	}

	public void OnDeselected() {
		GD.audio.PlaySE("snd_DeselectContainer", transform.position, 1f);
	}

	/// <summary>
	/// Landing and touching can both reach here, and the flag sends the destruction message only
	/// once.
	/// </summary>
	private void ExplodeGasTank() {
		if (!hasExploded) {
			hasExploded = true;
			Container(ContainerType.GasTank).SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Exploded() {
		GO_Smoke.SetActive(true);
	}

	public void FreezeBox(bool isFix) {
		if (isFix) {
			rigid.constraints = RigidbodyConstraints.FreezeAll;
			rigid.useGravity = false;
		}
		else {
			rigid.constraints = RigidbodyConstraints.None;
			rigid.useGravity = true;
		}
	}

	public void SetTutorialColor(ColorType color, bool hasItem, bool isFreeze = false) {
		FreezeBox(isFreeze);
		// A box with an item is Bad in survival mode and Good otherwise.
		itemType = hasItem ? (GD.gameMode.Equals(GAMEMODE.SURVIVAL) ? ContainerItemType.Bad : ContainerItemType.Good) : ContainerItemType.Normal;
		colorType = color;
		if (!isFreeze) {
			tag = "Tutorial";
		}
	}

	public void RemoveContainer() {
		// Disabled first, so hand contacts during removal return early.
		collider1.enabled = false;
		// The effect is rotated 90 degrees about the box's z axis.
		GD.factory.PlayGameEffect(6, transform.position, Quaternion.Euler(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z + 90f));
		GD.audio.PlaySE("snd_Container_Remove", myTransform.position, 1f);
		StartCoroutine(RemoveContainerProcess());
	}

	/// <summary>
	/// Runs every frame. It recomputes the floor only inside the area, keeps waiting while the box
	/// is outside but airborne, and ends once the box is outside and landed.
	/// </summary>
	private IEnumerator FloorUpdate() {
		floor = new Floor(this);
		while (true) {
			if (isInsideTriggerArea) {
				floor.Check();
			}
			else if (isHitGround) {
				break;
			}
			yield return null;
		}
	}

	private IEnumerator RemoveContainerProcess() {
		print("RemoveContainerProcess called");
		// The true argument reports the removal through the landing handler.
		GC.OnContainerHitGround(this, true);
		GC.SendMessage("EndItemEffect");
		GC.CC.SendMessage("ResetItemEffect");
		Object.Destroy(gameObject);
		yield return null;
	}

	/// <summary>
	/// A new maximum is recorded only when the next frame is not higher, which is at a peak. For
	/// example, 10 then 12 then 11.5 records 12. The coroutine ends 3 seconds after all games end.
	/// </summary>
	private IEnumerator CheckToTheMoon() {
		Transform myTransform = transform;
		float maxHeight = myTransform.position.y;
		while (!GC.isEndAllGames) {
			if (maxHeight < myTransform.position.y) {
				maxHeight = myTransform.position.y;
				yield return null;
				if (maxHeight >= myTransform.position.y) {
					GD.achievement.RecordProgress(UserData.PROGRESS.MaxHeight, Mathf.FloorToInt(maxHeight));
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(3f);
	}

	/// <summary>
	/// Hysteresis on the local height: the floor is recomputed only when y leaves the open band of
	/// ±distance around the last sample. For example, y=6 gives the band (5,7) and floor 2, and
	/// reaching 7 recomputes to floor 2 with the band (6,8). It is a mutable struct held in a
	/// field, so Check updates that field's band in place.
	/// </summary>
	private struct Floor {
		private ContainerBox cb;

		private Transform trans;

		private float minY;

		private float maxY;

		public Floor(ContainerBox cb) {
			this.cb = cb;
			trans = cb.gameObject.transform;
			minY = 0f;
			maxY = 0f;
			FloorUpdate();
		}

		private void FloorUpdate() {
			float y = trans.localPosition.y;
			minY = y - distance;
			maxY = y + distance;
			cb.m_iCurrentFloor = Mathf.CeilToInt(y * 0.25f);
		}

		public void Check() {
			float y = trans.localPosition.y;
			if (minY >= y || maxY <= y) {
				FloorUpdate();
			}
		}
	}
}
