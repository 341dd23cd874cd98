using Quadavik.Game;
using UnityEngine;

public class ContainerBox_Mini : MonoBehaviour {
	private ContainerType _containerType;

	private ColorType _colorType;

	public GameObject GO_Container;

	public GameObject GO_GasContainer;

	public GameObject GO_RubberContainer;

	private MeshRenderer mesh_Container;

	private MeshRenderer mesh_GasContainer;

	private MeshRenderer mesh_RubberContainer;

	private GameData GD;

	private bool _hasItem;

	/// <summary>
	/// Shows one of three models. Other types, Background included, are stored but leave the models
	/// as they are.
	/// </summary>
	public ContainerType containerType {
		get {
			return _containerType;
		}
		set {
			switch (value) {
			case ContainerType.GasTank:
				GO_Container.SetActive(false);
				GO_GasContainer.SetActive(true);
				GO_RubberContainer.SetActive(false);
				break;
			case ContainerType.Rubber:
				GO_Container.SetActive(false);
				GO_GasContainer.SetActive(false);
				GO_RubberContainer.SetActive(true);
				break;
			case ContainerType.Normal:
				GO_Container.SetActive(true);
				GO_GasContainer.SetActive(false);
				GO_RubberContainer.SetActive(false);
				break;
			}
			_containerType = value;
		}
	}

	public ColorType colorType {
		get {
			return _colorType;
		}
		set {
			_colorType = value;
			// All three models get the same plain material, with no background, rubber or item
			// variant.
			mesh_Container.material = GD.GetMaterialToContainer(value, false, false, 0);
			mesh_GasContainer.material = GD.GetMaterialToContainer(value, false, false, 0);
			mesh_RubberContainer.material = GD.GetMaterialToContainer(value, false, false, 0);
		}
	}

	/// <summary>
	/// The renderers are cached here, so the colorType and hasItem setters only work after Awake.
	/// </summary>
	private void Awake() {
		GD = GameData.GetInstance;
		mesh_Container = GO_Container.GetComponent<MeshRenderer>();
		mesh_GasContainer = GO_GasContainer.GetComponent<MeshRenderer>();
		mesh_RubberContainer = GO_RubberContainer.GetComponent<MeshRenderer>();
	}

	public bool hasItem {
		get {
			return _hasItem;
		}
		// Shows or hides the item by setting the alpha of the normal model's second material to 1
		// or 0, keeping its color. The renderer needs at least two materials.
		set {
			Color color = mesh_Container.materials[1].color;
			if (value) {
				mesh_Container.materials[1].color = new Color(color.r, color.g, color.b, 1f);
			}
			else {
				mesh_Container.materials[1].color = new Color(color.r, color.g, color.b, 0f);
			}
			_hasItem = value;
		}
	}
}
