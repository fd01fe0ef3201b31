using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Implements the Generic Database, to have more control over the shapes and what is shown.
/// </summary>
[System.Serializable]
public class FiguresDatabase : BaseItemsDatabase
{
    ////region Editor's fields
    [SerializeField]
    private List<BaseItem> figuresDb = new List<BaseItem>();
    ////endregion

    //region Class functions
    public int FiguresDbCount
    {
        get
        {
            return figuresDb.Count;
        }
    }

    public int IndexOf(BaseItem item)
    {
        return figuresDb.IndexOf(item);
    }

    /// <summary>
    /// Reuses the gameplay controller's index picker so excluded indices are never chosen; throws
    /// if the list is empty.
    /// </summary>
    public BaseItem getRandomItem(HashSet<int> excludeHashSet = null)
    {
        int randomIndex = Goodies.Singletons.SceneSingleton<GamePlayControl>.Instanse.getRandomIndex(figuresDb.Count, excludeHashSet);
        return figuresDb[randomIndex];
    }
    //endregion
}
