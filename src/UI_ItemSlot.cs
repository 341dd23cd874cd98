/*
 * Shows the item held in a slot. SetItem turns the image on, uses the sprite or makes the image
 * transparent when the sprite is null, and fills two texts with the item's translation for the
 * flags false and true. BadItemAlarm switches a light, and a coroutine started in OnStart pulses
 * that light's range every frame while it is on. The image stays hidden from OnAwake until the
 * first SetItem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_ItemSlot : MessageBehaviour
{
    [SerializeField]
    private Image UI_Image;
    [SerializeField]
    private Text UI_Text;
    [SerializeField]
    private Text UI_Text2;

    [SerializeField]
    private Light AlarmLight;
    [SerializeField]
    private BGFX_sineRotate rotateEffect;

    [SerializeField]
    private float Range = 5.0f;
    
    [SerializeField]
    private float pulsePhase = 0;

    GameData GD;

    protected override void OnAwake()
    {
        base.OnAwake();
        GD = GameData.GetInstance;
        UI_Image.enabled = false;
    }

    protected override void OnStart()
    {
        StartCoroutine(Updates());
    }

    public void SetItem(GameSystem.ItemType type, Sprite sprite)
    {
        UI_Image.enabled = true;
        // Resetting to opaque white is needed because a previous call with a null sprite left the
        // alpha at 0.
        UI_Image.color = Color.white;

        switch (type)
        {
            case GameSystem.ItemType.BLIND:
                break;
            case GameSystem.ItemType.ENLARGE:
                break;
            case GameSystem.ItemType.INVERSE:
                break;
            case GameSystem.ItemType.LIFESAVER:
                break;
            case GameSystem.ItemType.REMOVE:
                break;
            case GameSystem.ItemType.SLOWDOWN:
                break;
            case GameSystem.ItemType.SWITCH:
                break;
            case GameSystem.ItemType.HAND:
                break;
            case GameSystem.ItemType.NONE:
                break;
        }

        if (sprite != null)
        {
            UI_Image.sprite = sprite;
        }
        else
        {
            // With no sprite, the old sprite stays assigned but is drawn fully transparent.
            UI_Image.color = new Color(1f, 1f, 1f, 0f);
        }
        UI_Text.text = GD.regionText.ModeTranslation(type, false);
        UI_Text2.text = GD.regionText.ModeTranslation(type, true);
        
    }

    public void BadItemAlarm(bool _onOff)
    {
        AlarmLight.enabled = _onOff;
    }

    IEnumerator Updates()
    {
        while (true)
        {
            // pulsePhase is kept while the alarm is off, so the pulse resumes from its last phase.
            if (AlarmLight.enabled)
            {
                pulsePhase = pulsePhase + .5f;
                // Sin spans -1 to 1, so the range swings between 20 and 20 + 2 × Range, which is
                // 20 to 30 with the default Range of 5. The phase grows by 0.5 each frame, so one
                // cycle of 2π takes about 12.6 frames.
                AlarmLight.range = 20.0f + (Mathf.Sin(pulsePhase) * Range) + Range;
            }
            yield return null;
        }
    }
}
