/*
 * Controls the in-game HUD menu. In OnAwake it activates the panel for the current mode, shows or
 * hides the container counter and the P1 item slot depending on whether two players share the
 * game, and caches the container object's renderer, particles, light and start position in a
 * ContainerBox. Other game code then reads the container data and the mode-appropriate score and
 * count displays through properties, and calls the marker, item and colour methods as turns
 * change. ChangeMarkerToPlayer and PlaySwitchAnimation toggle the same two objects in opposite
 * ways: the remaining display and the flowing turn text.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Game;

public class MenuComponent_Game : MenuController
{
    [SerializeField]
    GameObject containerBox;
    [SerializeField]
    GameObject containerCount;

    [SerializeField]
    Transform posTitle;

    [SerializeField]
    UI_ItemSlot ui_ItemSlotsP1;
    [SerializeField]
    UI_ItemSlot ui_ItemSlotsP2;
    [SerializeField]
    Image activeItem;
    [SerializeField]
    GameObject GO_MarkerP1;
    [SerializeField]
    GameObject GO_MarkerP2;
    [SerializeField]
    GameObject GO_Remaining;

    [SerializeField]
    FlowText flowText;

    [SerializeField]
    GameObject[] obj_Modes;
    [SerializeField]
    UI_IntDisplay[] ui_Scores;
    [SerializeField]
    UI_StringDisplay[] ui_ConCounts;

    /// <summary>
    /// Filled once in OnAwake; the container properties and colour methods read it, so reads made
    /// before then see null components.
    /// </summary>
    ContainerBox box;

    public Vector3 posContainer
    {
        get
        {
            return box.posOriginal;
        }
    }

    public Light lightContainer
    {
        get
        {
            return box.light;
        }
    }
    public ParticleSystem particleContainer
    {
        get
        {
            return box.particle;
        }
    }

    public UI_IntDisplay ui_Score
    {
        get
        {
            UI_IntDisplay display = ui_Scores[0];
            // Only SURVIVAL uses the second display; ARCADE and any other mode fall back to the
            // first.
            switch (GD.gameMode)
            {
                case GAMEMODE.ARCADE:
                    display = ui_Scores[0];
                    break;
                case GAMEMODE.SURVIVAL:
                    display = ui_Scores[1];
                    break;
            }
            return display;
        }
    }

    public UI_StringDisplay ui_ConCount
    {
        get
        {
            UI_StringDisplay display = ui_ConCounts[0];
            if (GD.gameMode == GAMEMODE.SURVIVAL)
            {
                // Index 1 is used only in survival with two players together.
                display = (GD.isTogether ? ui_ConCounts[1] : ui_ConCounts[0]);
            }
            return display;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // obj_Modes holds GAMEMODE.Count + 1 panels, one per mode plus a last one for shared play,
        // and only the matching panel is left active.
        int modeKind = GD.isTogether ? (int)GAMEMODE.Count : (int)GD.gameMode;
        for (int i = 0; i < (int)GAMEMODE.Count + 1; i++)
        {
            obj_Modes[i].SetActive(i.Equals(modeKind));
        }

        if(GD.isTogether)
        {
            containerCount.SetActive(false);
        }
        else
        {
            containerCount.SetActive(true);
            // Single play hides the P1 slot, which is why ItemSlot routes P1 to the P2 slot in
            // that case.
            ui_ItemSlotsP1.gameObject.SetActive(false);
        }

        GO_Remaining.SetActive(true);
        flowText.gameObject.SetActive(false);

        box = new ContainerBox(containerBox);
    }

    public UI_ItemSlot ItemSlot(PlayerTurn target)
    {
        UI_ItemSlot slot = null;
        if (target == PlayerTurn.P1)
        {
            // Shared play uses both slots; single play uses only the P2 slot.
            slot = (GD.isTogether ? ui_ItemSlotsP1 : ui_ItemSlotsP2);
        }
        else
        {
            slot = ui_ItemSlotsP2;
        }
        return slot;
    }

    public void ChangeMarkerToPlayer(PlayerTurn target)
    {
        bool isP1 = target == PlayerTurn.P1;
        // Only the marker of the player whose turn it is pulses, and that marker also emits a
        // 25-particle burst.
        GO_MarkerP1.GetComponent<BGFX_sineScale>().enabled = isP1;
        GO_MarkerP2.GetComponent<BGFX_sineScale>().enabled = !isP1;

        if (isP1)
        {
            GO_MarkerP1.GetComponent<ParticleSystem>().Emit(25);
        }
        else
        {
            GO_MarkerP2.GetComponent<ParticleSystem>().Emit(25);
        }
        GD.audio.PlaySE("snd_Bell", transform.position, 1);

        // Reverses PlaySwitchAnimation: hides the flowing text and brings back the remaining
        // display.
        flowText.gameObject.SetActive(false);
        GO_Remaining.SetActive(true);
    }

    public void SetItemActive(Sprite sprite, Color color)
    {
        activeItem.sprite = sprite;
        activeItem.color = color;
    }

    public void SetColorType(ColorType color)
    {
        // Swaps the whole container material, then confirms the change with particles and a bell.
        box.mesh.material = GD.GetMaterialToContainer(color);
        box.particle.Emit(25);
        GD.audio.PlaySE("snd_Bell", transform.position, 1);
    }

    public void SetColorType(Color color)
    {
        // Tints only the current material's _Color; reading .material gives the renderer its own
        // instance, so the shared material is left unchanged.
        box.mesh.material.SetColor("_Color", color);
    }

    public void PlaySwitchAnimation(PlayerTurn currentPlayer)
    {
        GO_Remaining.SetActive(false);
        flowText.gameObject.SetActive(true);
        flowText.Play(currentPlayer);
    }

    /// <summary>
    /// Snapshot of the container's components and its position at OnAwake time; posOriginal does
    /// not follow later movement.
    /// </summary>
    struct ContainerBox
    {
        public MeshRenderer mesh;
        public ParticleSystem particle;
        public Vector3 posOriginal;
        public Light light;

        public ContainerBox(GameObject box)
        {
            mesh = box.GetComponent<MeshRenderer>();
            particle = box.GetComponent<ParticleSystem>();
            light = box.GetComponent<Light>();
            posOriginal = box.transform.position;
        }
    }
}
