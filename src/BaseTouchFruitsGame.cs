/*
 * Base for minigames where the player touches items. On Awake it records each preset item's local
 * position and rotation. Before each start it clears the working list and asks the subclass to
 * fill it. A collected item is removed from that list, and when the collection completes the game,
 * the remaining items fade out while the collected one flies off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public abstract class BaseTouchFruitsGame : BaseMinigame
{
    protected const int MAX_FRUIT_COUNT = 8;
    protected const int MIN_FRUIT_COUNT = 2;

    #region Editor config
    [SerializeField]
    private GameObject m_ItemList;

    [SerializeField]
    private GameObject m_GenericItem;

    [SerializeField]
    private List<GenericItem> m_GenericItemList;
    #endregion

    protected int successItemCounted = 0;

    #region Public interface
    public GameObject ItemList
    {
        get { return m_ItemList; }
    }

    public GameObject Item
    {
        get { return m_GenericItem; }
    }

    protected List<GenericItem> GenericItemList
    {
        get
        {
            return m_GenericItemList;
        }
    }

    public override void Awake()
    {
        // Runs first so the events, camera and title state are set before the preset items are
        // recorded. m_GenericItemList must be assigned.
        base.Awake();
        foreach (var item in m_GenericItemList)
        {
            item.startPosition = item.transform.localPosition;
            item.startRotation = item.transform.localRotation;
        }
    }
    #endregion

    #region Overriden functions
    protected override void BeforeStartGame()
    {
        // Clearing first lets fillItemList start from an empty list. The counter is reset
        // afterwards.
        genericItemList.Clear();
        fillItemList();
        successItemCounted = 0;
    }
    #endregion

    //region Class functions

    protected List<GenericItem> genericItemList = new List<GenericItem>();
    protected HashSet<string> excludeMainIdPack = new HashSet<string>();
    protected HashSet<int> excludeIndexHashSet = new HashSet<int>();

    protected abstract void fillItemList();

    protected void clearItemList()
    {
        foreach (Transform child in m_ItemList.transform)
        {
            // Destroy is deferred to the end of the frame, so children still exist until then.
            Destroy(child.gameObject);
        }
    }

    protected override IEnumerator CollectItem(GenericItem item, bool isComplete = false)
    {
        // The item is removed before the fade loop so it does not fade itself.
        genericItemList.Remove(item);
        if (isComplete == true)
        {
            foreach (GenericItem fadeItem in genericItemList)
            {
                // Fades are started but not awaited. They run alongside the flight for the same
                // CollectTime.
                StartCoroutine(fadeItem.FadeOut(LunchBoxDataConfig.CollectTime));
            }
        }

        yield return StartCoroutine(base.CollectItem(item, isComplete));
    }
    //endregion
}
