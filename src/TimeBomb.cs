/*
 * Counts down a bomb timer shown on a UI text and ends the round at zero. Start sets the limit (30
 * s in hand mode, 45 s otherwise) and launches the BombUpdate coroutine, which only counts while
 * StartBombTimer has armed it. StopBombTimer disarms the timer and AddBombTimer adds 5 s; at zero,
 * Boom calls GameController.OnTimeOver.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimeBomb : MonoBehaviour
{
    [SerializeField]
   private Text UIText_BombTime;
    private float MAX_BOMB_TIMER;
    private float BONUS_BOMB_TIMER = 5.0f;
    private float TROPHY_BOMB_TIMER;

    private bool isBombTime = false;
    private float bombTime;
    private float bombPitch = 1.0f;

    GameData GD;
    GameController GC;
    
    void Awake()
    {
        GD = GameData.GetInstance;
        GC = FindObjectOfType<GameController>();
    }

    void Start ()
    {
        if (GD.isHandMode)
            MAX_BOMB_TIMER = 30.0f;
        else
            MAX_BOMB_TIMER = 45.0f;

        // With a 45 s limit this is 35, so stopping within ten seconds of arming records MaxTime
        // progress, unless bonus time was added.
        TROPHY_BOMB_TIMER = MAX_BOMB_TIMER - 10.0f;
        bombTime = MAX_BOMB_TIMER;
        UIText_BombTime.text = "[ " + string.Format("{0:00.00}", MAX_BOMB_TIMER) + " ]";
        
        StartCoroutine("BombUpdate");
    }

    public void StartBombTimer()
    {
        bombTime = MAX_BOMB_TIMER;
        isBombTime = true;
    }
    public void StopBombTimer(bool isEnd = false)
    {
        isBombTime = false;
        bombPitch = 1.0f;
        
        if(!isEnd)
        {
            // Only a stop during play records progress; Boom passes isEnd, so a time-out counts
            // for neither record.
            if(bombTime <= 1.0f)
                GD.achievement.RecordProgress(Quadavik.SaveSystem.UserData.PROGRESS.MinTime, 1);
            else if(bombTime >= TROPHY_BOMB_TIMER)
                GD.achievement.RecordProgress(Quadavik.SaveSystem.UserData.PROGRESS.MaxTime, 1);
        }
    }

    public void AddBombTimer()
    {
        // There is no upper clamp, so bonuses can lift the timer above MAX_BOMB_TIMER.
        bombTime += BONUS_BOMB_TIMER;
    }
    
    void Boom()
    {
        // Outside the tutorial the display is hidden and the countdown coroutine ends for good. In
        // the tutorial the coroutine keeps running, so the timer can be armed again.
        if(!GD.isTutorial)
        {
            UIText_BombTime.gameObject.SetActive(false);
            StopCoroutine("BombUpdate");
        }
        else
        {
            GD.audio.PlaySE("snd_Spark3", transform.position);
            GD.factory.PlayGameEffect(5, transform.position, null);
        }

        UIText_BombTime.text = "00:00";
        StopBombTimer(true);

        FindObjectOfType<GameController>().OnTimeOver();
    }

    IEnumerator BombUpdate()
    {
        Vector3 myPos = transform.position + new Vector3(0.0f, 40.0f, 0.0f);
        print("BombUpdate");
        while (true)
        {
            if (isBombTime)
            {
                // Whole seconds before this frame's decrement; a change afterwards means a second
                // boundary was crossed. Example: going from 8.01 to 7.99 gives 8 then 7, so two
                // beeps sound (one now, one after 0.2 s). Under 6, three beeps sound; above 10,
                // one.
                int wholeSeconds = (int)bombTime;
                bombTime -= Time.deltaTime;

                if (wholeSeconds != ((int)bombTime))
                {
                    if (6 <= wholeSeconds && wholeSeconds <= 10)
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                        Invoke("PlayBeep", 0.2f);
                    }
                    else if (wholeSeconds < 6)
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                        Invoke("PlayBeep", 0.1f);
                        Invoke("PlayBeep", 0.2f);
                    }
                    else
                    {
                        GD.audio.PlaySE("snd_Beep", myPos);
                    }
                }

                if (bombTime <= 0.0f)
                {
                    Boom();
                }
                else
                {
                    UIText_BombTime.text = "[ " + string.Format("{0:00.00}", bombTime) + " ]";
                }
            }
            yield return null;
        }
    }

    void PlayBeep()
    {
        GD.audio.PlaySE("snd_Beep", this.transform.position + new Vector3(0.0f, 40.0f, 0.0f));
    }
}
