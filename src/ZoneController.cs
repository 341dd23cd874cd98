/*
 * Manages the play zone's grid of ContainerBox children of CBC, stored in child order so that
 * index = floor * MAX_CONTAINER_LINE + line, with zero-based floor and line. SetPlayZone shows or
 * hides the zone and initialises each box with its index. AppearBox sets up one box for the
 * tutorial. ShuffleContainers and DistributeContainers move type, item and colour between boxes
 * without moving the boxes themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZoneController : MonoBehaviour {

    public GameObject CBC;
    public GameObject craneBack;
    public GameObject ContainerPlatform;
    public TimeBomb timeBomb;
    public Transform GCTransform;
    public Transform LightTransform;

    public Transform[] positions;

    /// <summary>
    /// Children without a ContainerBox are skipped, so the grid formula holds only when every
    /// child, in order, is a box.
    /// </summary>
    List<ContainerBox> containers;

    public DlTouchedBox TouchedBox;
    /// <summary>
    /// Handlers are the SetTouchState methods of the active boxes, added by SetPlayZone.
    /// </summary>
    public delegate void DlTouchedBox(int touchNum);
    
    void Awake()
    {
        containers = new List<ContainerBox>();
        for (int i = 0; i < CBC.transform.childCount; i++)
        {
            ContainerBox box = CBC.transform.GetChild(i).GetComponent<ContainerBox>();
            if(box != null)
                containers.Add(box);
        }
    }

    void Start ()
    {
        GameData GD = GameData.GetInstance;
	}

    public void SetPlayZone(bool isActive)
    {
        this.gameObject.SetActive(isActive);

        CBC.SetActive(isActive);
        CBC.GetComponent<Collider>().enabled = isActive;

        for (int i = 0; i < containers.Count; i++)
        {
            containers[i].Init(isActive, i);
            
            // Removed before it is added again, so each box's handler is in the delegate once.
            TouchedBox -= containers[i].SetTouchState;
            if (isActive)
                TouchedBox += containers[i].SetTouchState;
        }

    }

    public ContainerBox AppearBox(ColorType color, int floor, int line, bool hasItem = false, bool isFreeze = false)
    {
        floor--;
        line--;
        containers[floor * SystemValues.MAX_CONTAINER_LINE + line].SetTutorialColor(color, hasItem, isFreeze);

        return containers[floor * SystemValues.MAX_CONTAINER_LINE + line];
    }

    public void FreezeAllBox(bool isFreeze)
    {
        for(int i = 0; i < containers.Count; i++)
        {
            if (containers[i] != null)
            {
                containers[i].FreezeBox(isFreeze);
            }
        }
    }

    public void ShuffleContainers()
    {
        // Each box swaps its properties with a random box, possibly itself. Random.Range with int
        // bounds excludes the upper bound, so every list index can be picked.
        for (int i = 0; i < containers.Count; i++)
        {
            // a - i , b - random
            SwapContainerProperty(containers[i], containers[UnityEngine.Random.Range(0, containers.Count)]);
        }
    }

    /// <summary>
    /// Moves special containers above floor 3, Good items down to floor 7 or below, and Bad items
    /// above floor 3. Each match swaps with the first matching candidate only.
    /// </summary>
    public void DistributeContainers()
    {
        for (int i = 0; i < containers.Count; i++)
        {
            // The else-if chain applies at most one rule per box per pass, checking the container
            // type first, then Good items, then Bad items.
            if(containers[i].containerType != Quadavik.Game.ContainerType.Normal && containers[i].m_iCurrentFloor <= 3)
            {
                // The first Normal box above floor 3 is used. m_iCurrentFloor stays with each box,
                // so only the special type moves upward.
                for(int k = 0; k < containers.Count; k++)
                {
                    if(containers[k].containerType == Quadavik.Game.ContainerType.Normal && containers[k].m_iCurrentFloor > 3)
                    {
                        SwapContainerProperty(containers[i], containers[k]);
                        break;
                    }
                }
            }
            else if(containers[i].itemType == Quadavik.Game.ContainerItemType.Good && containers[i].m_iCurrentFloor > 7)
            {
                for (int k = 0; k < containers.Count; k++)
                {
                    if (containers[k].itemType == Quadavik.Game.ContainerItemType.NONE && containers[k].m_iCurrentFloor <= 7)
                    {
                        SwapContainerProperty(containers[i], containers[k]);
                        break;
                    }
                }
            }
            else if(containers[i].itemType == Quadavik.Game.ContainerItemType.Bad && containers[i].m_iCurrentFloor <= 3)
            {
                for (int k = 0; k < containers.Count; k++)
                {
                    if (containers[k].itemType == Quadavik.Game.ContainerItemType.NONE && containers[k].m_iCurrentFloor > 3)
                    {
                        SwapContainerProperty(containers[i], containers[k]);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps only the container type, item type and colour; position, floor and delegate wiring
    /// stay with each box.
    /// </summary>
    void SwapContainerProperty(ContainerBox a, ContainerBox b)
    {
        Quadavik.Game.ContainerType tempT = a.containerType;
        Quadavik.Game.ContainerItemType tempI = a.itemType;
        ColorType tempC = a.colorType;
        a.containerType = b.containerType;
        a.itemType = b.itemType;
        a.colorType = b.colorType;
        b.containerType = tempT;
        b.itemType = tempI;
        b.colorType = tempC;
    }
}
