/*
 * Base class for a menu panel that owns an inspector-assigned array of container buttons and shows
 * or hides itself through a CanvasGroup. Awake disables the component when the shared GameData
 * singleton is not initialised; otherwise it caches the CanvasGroup and the scene's MenuManager
 * and then calls the OnAwake hook, and Start later calls OnStart. Subclasses override FOpenMenu
 * and FCloseMenu, which TurnMenuVisible runs after changing visibility, and InputLR, which
 * MenuManager calls for left/right input. The current selection is held in MenuManager, so
 * currentButtonNum reads it from there.
 */
using UnityEngine;

public abstract class MenuController : MonoBehaviour
{
    [SerializeField]
    private UI_ContainerButton[] m_ContainerButtons;

    protected GameData GD;
    protected MenuManager MM;
    protected bool isSelectMode = false;
    private CanvasGroup CG;
    private bool isInit = false;

    public string BackMenuName
    {
        // The last button in the array acts as the back button: MenuManager.BackMenu passes this
        // GameObject name to OnSelectMenu as if that button had been pressed.
        get { return m_ContainerButtons[m_ContainerButtons.Length - 1].name; }
    }

    protected int currentButtonNum
    {
        get
        {
            // Searches the buttons for the one whose GameObject is the EventSystem's current
            // selection. If nothing matches, the result is 0, the same value returned when the
            // first button is selected.
            int returnValue = 0;
            for (int i = 0; i < m_ContainerButtons.Length; i++)
            {
                if (m_ContainerButtons[i].gameObject == MM.selectedButton)
                {
                    returnValue = i;
                    break;
                }
            }
            return returnValue;
        }
    }

    void Awake()
    {
        GD = GameData.GetInstance;
        // When GameData is not initialised, the component disables itself before CG, MM or OnAwake
        // are set up. Unity does not call Start on a disabled component, so OnStart does not run
        // either.
        if (!GD.isInit)
        {
            this.enabled = false;
            return;
        }
        CG = GetComponent<CanvasGroup>();
        MM = FindObjectOfType<MenuManager>();
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }


    protected virtual void OnAwake()
    {

    }
    protected virtual void OnStart()
    {

    }

    protected UI_ContainerButton Button(int index)
    {
        // An index at or past the end of the array returns the first button instead.
        UI_ContainerButton returnValue = m_ContainerButtons[0];
        if (m_ContainerButtons.Length > 0 && index < m_ContainerButtons.Length)
        {
            returnValue = m_ContainerButtons[index];
        }
        return returnValue;
    }

    protected void OnDeselectAll(bool isSelectFirst = false)
    {
    }

    protected virtual void FOpenMenu()
    {
        if (m_ContainerButtons.Length <= 0)
            return;
        // Every button is deselected each time the menu opens, so subclasses that call
        // base.FOpenMenu start with no button marked selected.
        for (int i = 0; i < m_ContainerButtons.Length; i++)
        {
            m_ContainerButtons[i].OnDeselect();
        }
    }
    protected virtual void FCloseMenu() { }

    protected virtual void SetArrow(int button, int index, int min, int max)
    {
        // Picks the stepper arrows for a value at index within [min, max]. Only a right arrow at
        // min, only a left arrow at max, both in between, and none outside the range. When the sum
        // of min, max and index is 0 the text is cleared; for example, min 0, max 0, index 0 gives
        // no arrows. With min 0, max 3 and index 0, only the right arrow is shown.
        if ((min + max + index) == 0)
        {
            Button(button).SetArrowText(string.Empty);
        }
        else if (index == min)
        {
            Button(button).SetArrowText("                 >");
        }
        else if (index == max)
        {
            Button(button).SetArrowText("<                 ");
        }
        else if (min < index && index < max)
        {
            Button(button).SetArrowText("<                >");
        }
        else
        {
            Button(button).SetArrowText(string.Empty);
        }
    }

    public void TurnMenuVisible(bool _OnOff)
    {
        // CG is fetched on demand because it stays null if Awake returned early or has not run
        // yet.
        if (CG == null)
        {
            CG = this.GetComponent<CanvasGroup>();
        }
        this.gameObject.SetActive(_OnOff);
        CG.interactable = (_OnOff);
        // Opening sets alpha to 1 and runs FOpenMenu; closing sets alpha to 0 and runs FCloseMenu.
        // Both happen after the GameObject's active state and interactable flag are set.
        if (_OnOff)
        {
            CG.alpha = 1f;
            FOpenMenu();
        }
        else {
            CG.alpha = 0f;
            FCloseMenu();
        }
    }

    public void LockMenu(int index, bool isLock, bool hideLockImage = false)
    {
        // An index past the end of the button array is ignored.
        if (m_ContainerButtons.Length > index)
        {
            m_ContainerButtons[index].SetButtonLock(isLock, hideLockImage);
        }

    }
    public virtual void InputLR(string buttonName, bool isLeft) { }
}
