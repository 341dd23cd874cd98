/*
 * Spins a tower object around its Y axis each frame, and fills a set of child ContainerBox_Mini
 * components with colors and box types from the TowerMini layout for GameData's current container
 * and color mode. ChangeMode and ChangeColor both end in UpdateUI. UpdateUI rebuilds only when
 * either mode differs from the pair saved by the last PopulateContainers, and then shows or hides
 * the unlock panel with the unlock count. OnAwake must run before any of these, because it fetches
 * GameData and collects the boxes.
 */
using UnityEngine;
using System.Collections.Generic;
using Quadavik.XmlData;

public class UI_ContainerTower_Mini : MessageBehaviour
{
    
    public GameObject[] GO_ZoneProps;

    public GameObject GO_Searchlight;
    GameData GD;

    void Update() {
        // Turns spinSpeed degrees per second independent of frame rate, so the default of 10 makes
        // a full turn in 36 seconds.
        UI_ContainerTower.transform.Rotate(0, spinSpeed * Time.deltaTime, 0);
    }

    List<ContainerBox_Mini> ContainerBoxes;
    
    float spinSpeed = 10f;

	public GameObject UI_ContainerTower;
    public GameObject UI_UnlockMode;
    public UnityEngine.UI.Text UI_UnlockMode_Text2;
    public GameObject CBC;

    public TowerMini mini;
    protected override void OnAwake() {
        base.OnAwake();
        GD = GameData.GetInstance;
        // Passing true also collects boxes on inactive children, so hidden boxes are filled as
        // well.
        ContainerBoxes = new List<ContainerBox_Mini>(CBC.GetComponentsInChildren<ContainerBox_Mini>(true));
    }

    private void UpdateUI()
    {
        // Both saved modes start as NONE, so the first call rebuilds unless GameData also holds
        // NONE. When nothing changed, the unlock panel is left untouched as well.
        if (beforeCon == GD.containerMode && beforeColor == GD.colorMode) return;
        PopulateContainers();


        if (!GD.unlockFlag) {
            UI_UnlockMode.SetActive(true);
            UI_UnlockMode_Text2.text = string.Format("x {0}",GD.GetUnlockCount());
        }
        else {

            UI_UnlockMode.SetActive(false);
        }
    }

    private CONTAINERMODE beforeCon = CONTAINERMODE.NONE;
    private COLORMODE   beforeColor = COLORMODE.NONE;

    void PopulateContainers()
    {
        // The layout is fetched again on every rebuild, and the public field then holds the layout
        // last shown.
        mini = GD.GetTowerMini(GD.containerMode, GD.colorMode);
        for (int i = 0; i < ContainerBoxes.Count; i++)
        {
            ContainerBox_Mini cb = ContainerBoxes[i];

            // Maps the flat index to a grid cell. With three boxes a floor, i = 7 gives floor 2
            // and line 1. Integer division already floors, before FloorToInt runs.
            int floor = Mathf.FloorToInt(i / SystemValues.MAX_CONTAINER_LINE);
            int line = Mathf.FloorToInt(i % SystemValues.MAX_CONTAINER_LINE);
            // Each box is read through the same grid cell for both its color and its box type.
            cb.colorType = mini.Color(floor, line);
            cb.containerType = mini.Box(floor, line);
        }
        // The modes are saved only after every box is filled, so the next UpdateUI with the same
        // pair returns early.
        beforeCon = GD.containerMode;
        beforeColor = GD.colorMode;
    }


    public void ChangeMode()
    {
		
		int CurrentContainerMode = 0;
		if (GD.containerMode != CONTAINERMODE.TUTORIAL) {
			CurrentContainerMode = (int)GD.containerMode+1;
		}
        UpdateUI();
    }
    
    public void ChangeColor()
    {
		// The searchlight is on only in survival mode, and it is switched before the tower is
		// refreshed.
		if (GD.gameMode.Equals (GAMEMODE.SURVIVAL)) {
			GO_Searchlight.SetActive(true);
		}
		else {
		GO_Searchlight.SetActive(false);
		}

        UpdateUI();
    }
}
