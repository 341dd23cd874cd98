/*
 * Draws the leaderboard panel. A pool of row objects moves between a hidden storage parent and the
 * visible content parent, and Show rebuilds the visible rows from a list of LeaderData, sizes the
 * scroll area and sets the header texts. On Awake it also adds the platform's LeaderSystem to the
 * same GameObject; that system finds this component through GetComponent and drives Show, Close
 * and scrolling. Scrolling goes through UpDown, whose step grows the longer it is called on
 * consecutive frames, as measured by the Updates coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quadavik.LeaderboardSystem;
using Quadavik.Leaderboards.Playstation;
using UnityEngine.UI;
using Quadavik;
using Quadavik.XmlData;

public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// Number of rows visible at once; viewHeight is this many row heights.
    /// </summary>
    const int MaxViewCount = 6;
    [SerializeField]
    Transform parentContent;
    [SerializeField]
    Transform parentStorage;
    [SerializeField]
    GameObject obj_Board;
    [SerializeField]
    GameObject obj_Error;
    [SerializeField]
    GameObject prefebContent;
    List<LeaderContent> contents;
    /// <summary>
    /// Pool of idle rows parked under parentStorage; contents holds the rows currently shown, in
    /// insertion order.
    /// </summary>
    Stack<LeaderContent> storages;

    [SerializeField]
    Text tex_Local;
    [SerializeField]
    Text tex_Global;
    [SerializeField]
    Text tex_Title2;
    [SerializeField]
    Transform trn_SwitchBox;
    [SerializeField]
    Transform trn_Local;
    [SerializeField]
    Transform trn_Global;

    [SerializeField]
    Image[] imgUpDown;

    RectTransform rectContent;
    /// <summary>
    /// Height of one row, taken from the prefab's LayoutElement the first time a row is created; it
    /// stays 0 until then.
    /// </summary>
    float contentHeight;
    float viewHeight;
    /// <summary>
    /// Furthest the content may scroll, equal to the total row height minus viewHeight and never
    /// below 0.
    /// </summary>
    float maxHeight;

    int myNumber;
    Transform myTransform;
    Color colorDisable;

    float scrollSpeed = 1.2f;
    GameData GD;
    float speedCount;
    bool isDown;
    /// <summary>
    /// Set to 0 or 1 by ShowUpDownOverlay; the leader system's input loop reads it to choose the
    /// scroll direction.
    /// </summary>
    public int scrollDirection;

    public bool isActive
    {
        get { return obj_Board.activeSelf; }
    }

    // Use this for initialization
    void Awake()
    {
        GD = GameData.GetInstance;
        contents = new List<LeaderContent>();
        storages = new Stack<LeaderContent>();
        rectContent = parentContent.GetComponent<RectTransform>();
        myTransform = transform;
        colorDisable = new Color(0.5f, 0.5f, 0.5f);

        // Pre-fills the pool with 50 rows so that up to 50 rows can be shown before InsertContent
        // has to create more; the first pass also measures contentHeight.
        for (int i = 0; i < 50; i++)
        {
            CreateContent();
        }
              
        // Platforms other than these three get no LeaderSystem component.
        switch (GD.platform)
        {
            case PLATFORM.PS4:
                gameObject.AddComponent<LeaderOfPS>();
                break;
            case PLATFORM.Oculus:
                gameObject.AddComponent<LeaderOfOculus>();
                break;
            case PLATFORM.Steam:
                gameObject.AddComponent<LeaderOfSteam>();
                break;
        }      
        // Press-time tracker that sets speedCount for UpDown.
        StartCoroutine(Updates());
    }

    private void CreateContent()
    {
        LeaderContent content = Instantiate(prefebContent).GetComponent<LeaderContent>();
        content.transform.SetParent(parentStorage, false);
        content.transform.localPosition = Vector3.zero;
        content.transform.localRotation = Quaternion.Euler(Vector3.zero);
        storages.Push(content);

        // Only the first created row is measured, so every row is sized as the prefab's preferred
        // height.
        if (contentHeight <= 0)
        {
            contentHeight = content.GetComponent<LayoutElement>().preferredHeight;
            viewHeight = contentHeight * MaxViewCount;
        }

    }

    void InsertContent(int rank, LeaderData data, bool isBlank = false)
    {
        // Grows the pool on demand when more rows are needed than were pre-created.
        if (storages.Count <= 0)
        {
            CreateContent();
        }

        LeaderContent content = storages.Pop();
        content.transform.SetParent(parentContent);

        // Blank rows act as a spacer and ignore rank and data.
        if (!isBlank)
        {
            content.SetAttribute(rank, data.name, data.score, data.con, data.color, data.isMine);
        }
        else
        {
            content.Blank();
        }
        contents.Add(content);
    }

    private void DropAllContent()
    {
        // Returns every visible row to the pool; the rows keep their last contents until they are
        // reused.
        for (int i = 0; i < contents.Count; i++)
        {
            contents[i].transform.SetParent(parentStorage);
            storages.Push(contents[i]);
        }
        contents.Clear();
    }

    public void InitClient()
    {
        obj_Error.SetActive(false);
    }

    public void SetPosition(Transform transform)
    {
        myTransform.position = transform.position;
        myTransform.rotation = transform.rotation;
        myTransform.localScale = transform.localScale;
    }

    /// <summary>
    /// Rebuild order: first all rows ranked 1..n; then, if the player appears, a blank spacer
    /// followed by up to five rows centred on the player's index, so the player's neighbourhood is
    /// repeated at the bottom. Example: with 10 entries and the player at index 0, indices -2 and
    /// -1 are skipped and ranks 1 to 3 are repeated, giving totalCount 10 + 1 + 3 = 14.
    /// </summary>
    public void Show(List<LeaderData> datas, bool isLocal, bool isTotal)
    {
        DropAllContent();

        int totalCount = datas.Count;
        myNumber = -1;
        for (int i = 0; i < datas.Count; i++)
        {
            InsertContent(i + 1, datas[i]);
            if (datas[i].isMine)
            {
                // If several entries are marked isMine, the last one wins.
                myNumber = i;
            }
        }

        if (myNumber >= 0)
        {
            // 내 위치
            InsertContent(myNumber, datas[myNumber], true);
            totalCount++;

            for (int i = 0; i < 5; i++)
            {
                // 5 / 2 is the integer 2, so offsets run from -2 to +2 around myNumber.
                int nearIndex = myNumber + (i - (5 / 2));

                if (0 <= nearIndex && nearIndex < datas.Count)
                {
                    InsertContent(nearIndex + 1, datas[nearIndex]);
                    totalCount++;
                }
            }
        }

        rectContent.sizeDelta = new Vector2(0, contentHeight * totalCount);
        // For example, a row height of 50 with 14 rows gives content 700 high and a view 300 high,
        // so scrolling stops at 400.
        maxHeight = (contentHeight * totalCount) - viewHeight;
        if (maxHeight < 0)
        {
            maxHeight = 0;
        }
        tex_Local.color = (isLocal ? Color.white : colorDisable);
        tex_Global.color = (isLocal ? colorDisable : Color.white);

        // Survival colour numbers are shifted by COLORMODE.Count, the same way LeaderSystem.GetKey
        // builds its suffix, so the title shows the board key's label; for example, arcade with
        // container index 0 and colour index 1 reads "1-2".
        int modeIndex = GD.gameMode == GAMEMODE.SURVIVAL ? (int)COLORMODE.Count : 0;

        tex_Title2.text = isTotal
         ? GD.regionText.GetText(TextType.Other, 68)
         : GD.regionText.GetText(TextType.Other, 69) + " " + (((int)GD.containerMode + 1).ToString() + "-" + ((int)GD.colorMode + 1 + modeIndex).ToString());

        trn_SwitchBox.localPosition = isLocal ? trn_Local.localPosition : trn_Global.localPosition;

        Show();
    }

    public void Show()
    {
        Rect vRect = rectContent.rect;
        rectContent.rect.Set(vRect.x, 0, vRect.width, vRect.height);
        // Resets the scroll to the top each time the board opens.
        rectContent.localPosition = Vector2.zero;
        obj_Board.SetActive(true);
    }

    public void Close()
    {
        obj_Board.SetActive(false);
    }
    
    /// <summary>
    /// Short scroll burst for a single press. It calls UpDown about every 0.033 s, and scrollTime,
    /// starting at 0.2, drops by one frame's deltaTime per step until it goes negative. At
    /// deltaTime 0.011 this takes 19 steps.
    /// </summary>
    public IEnumerator CallUpDownProcess(bool isUp)
    {
        float scrollTime = 0.2f;
        while (true)
        {
            scrollTime -= Time.deltaTime;
            UpDown(isUp);
            if(scrollTime < 0)
            {
                break;
            }
            yield return new WaitForSeconds(0.033f);
        }
    }

    public void UpDown(bool isUp)
    {
        // Marks this frame as pressed so that the Updates coroutine builds up press time.
        isDown = true;
        // isUp moves toward the top, where y is smaller. The step is speedCount * 1.2, clamped to
        // [0, maxHeight]; after 4 s of holding, for example, each call moves 1.5 * 1.2 = 1.8.
        rectContent.localPosition = new Vector3(0, Mathf.Clamp(rectContent.localPosition.y + (isUp ? -1 : 1) * (speedCount * scrollSpeed), 0, maxHeight));
    }

    public void ShowUpDownOverlay(int type)
    {
        // Any type other than 0 or 1 hides both arrows and leaves a scrollDirection that matches
        // neither scroll branch.
        imgUpDown[0].enabled = type.Equals(0);
        imgUpDown[1].enabled = type.Equals(1);
        scrollDirection = type;
    }

    IEnumerator Updates()
    {
        speedCount = 1;
        float pressTime = 0;
        while (true)
        {
            // isDown is consumed every frame, so a single frame without an UpDown call resets
            // pressTime and the speed back to 1.
            if (isDown)
            {
                isDown = false;
                pressTime += Time.deltaTime;
            }
            else
            {
                pressTime = 0;
            }

            // Held up to 3 s gives speed 1, up to 6 s gives 1.5, and longer gives 2.
            if (pressTime <= 3)
            {
                speedCount = 1;
            }
            else if(pressTime <= 6)
            {
                speedCount = 1.5f;
            }
            else
            {
                speedCount = 2f;
            }

            yield return null;
        }
    }
}
