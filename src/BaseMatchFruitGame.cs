/*
 * Base for minigames built from pairs of MatchItem objects. Before each start it clears the item
 * list, resets first and second to null, destroys every child of the item container and zeroes the
 * success counter, so a subclass can build fresh items afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public abstract class BaseMatchFruitGame : BaseMinigame
{
    protected const int MAX_FRUIT_COUNT = 8;

    #region Editor config
    [SerializeField]
    private GameObject m_ItemList;

    [SerializeField]
    private GameObject m_MatchItem;

    [SerializeField]
    private float m_WaitTimeAfterIncorrectMatch = 0.35f;
    #endregion

    protected List<MatchItem> listMatchItems = new List<MatchItem>();

    protected MatchItem first;
    protected MatchItem second;
    protected System.Random random = new System.Random();

    protected int successItemCounted;

    #region Public interface
    public GameObject ItemList
    {
        get { return m_ItemList; }
    }

    public GameObject Item
    {
        get { return m_MatchItem; }
    }

    public float WaitTimeAfterIncorrectMatch
    {
        get { return m_WaitTimeAfterIncorrectMatch; }
    }
    #endregion

    #region Overriden functions
    protected override void BeforeStartGame()
    {
        generateItemList();
        successItemCounted = 0;
    }
    #endregion
    //region Class functions

    protected virtual void generateItemList()
    {
        listMatchItems.Clear();
        first = null;
        second = null;

        foreach (Transform child in m_ItemList.transform)
        {
            // Destroy takes effect at the end of the frame. The old children still sit under the
            // container for the rest of this frame, including while an override adds new ones.
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    //endregion
}
