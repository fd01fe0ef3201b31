/*
 * Holds serialized fruit entries and picks random ones by variant. OnEnable caches the entries
 * whose variant is 0 into mainVariantList. Every main-item picker filters that cache, by excluded
 * IDs or by color, so OnEnable must run before any of them. Secondary picks instead scan the whole
 * database for entries that share an ID but have a nonzero variant.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FruitsDatabase : BaseItemsDatabase {

    /// <summary>
    /// Entries with this variant value are the main ones; any other value marks a secondary
    /// variant.
    /// </summary>
    private const int MAIN_VARIANT_INDEX = 0; 

    private List<FruitItem> mainVariantList;

    [SerializeField]
    public List<FruitItem> fruitsDb = new List<FruitItem>();

    public int MainVariantCount {
        get { return mainVariantList.Count; }
    }

    void OnEnable() {
        mainVariantList = getMainVariantList();
    }
    /// <summary>
    /// excludeIdHashSetで与えたIDを除いてランダムに変異B含む赤系か白系の変異Aのどちらかのフルーツを取得
    /// </summary>
    /// <returns>取得したフルーツ</returns>
    public FruitItem getRandomMainItem(HashSet<string> excludeIdHashSet = null) {
        List<FruitItem> validList = getMainVariantList(excludeIdHashSet);
        // The int overload of Random.Range excludes the max, so for 3 entries i is 0, 1 or 2; if
        // every main item is excluded, the list is empty and indexing it throws.
        int i = UnityEngine.Random.Range(0, validList.Count);
        return validList[i];
    }
    /// <summary>
    /// colorの色のフルーツだけランダムにフルーツを取得
    /// </summary>
    /// <returns>取得したフルーツ</returns>
    public FruitItem getRandomMainItem(ItemProperties.Color color) {
        List<FruitItem> validDb = getMainVariantList(color);
        int i = UnityEngine.Random.Range(0, validDb.Count);
        return validDb[i];
    }
    /// <summary>
    /// itemIdに指定されたアイテムのIDに対応した変異Aか変異Bのどちらかをランダムに返す
    /// </summary>
    /// <param name="itemId">変異Aか変異Bのどちらかをランダムに選択する変異系の前身の変異Aか白系の変異Aのアイテムのid</param>
    /// <returns>取得したフルーツ</returns>
    public FruitItem getRandomSecondaryItemVariant(string itemId) {
        List<FruitItem> itemsVariantList = getSecondaryVariantList(itemId);
        // Picks the same way as the main pickers, but only among entries whose Id equals itemId.
        int i = UnityEngine.Random.Range(0, itemsVariantList.Count);
        return itemsVariantList[i];
    }
    /// <summary>
    /// 通常のどの系統のフルーツをランダムに初期配置するかのリストを作成
    /// </summary>
    private List<FruitItem> getMainVariantList() {
        List<FruitItem> mainItems = new List<FruitItem>();
        foreach (FruitItem item in fruitsDb) {
            if (item.variant == MAIN_VARIANT_INDEX) {
                mainItems.Add(item);
            }
        }
        return mainItems;
    }
    public List<FruitItem> getMainVariantList(HashSet<string> excludeIdHashSet) {
        // With no exclusions the cached list itself is returned, not a copy, so a caller that
        // changes it changes the cache.
        if (excludeIdHashSet == null || excludeIdHashSet.Count == 0) {
            return mainVariantList;
        }
        List<FruitItem> validList = new List<FruitItem>();
        foreach(FruitItem fruitItem in mainVariantList) {
            if (!excludeIdHashSet.Contains(fruitItem.Id)) {
                validList.Add(fruitItem);
            }
        }
        return validList;
    }
    /// <summary>
    /// color系統のフルーツのみのリストを作成
    /// </summary>
    private List<FruitItem> getMainVariantList(ItemProperties.Color color) {
        List<FruitItem> mainItems = new List<FruitItem>();
        // Filters the cache, so only main-variant entries of that color qualify.
        foreach (FruitItem item in mainVariantList) {
            if (item.Color == color) {
                mainItems.Add(item);
            }
        }
        return mainItems;
    }
    /// <summary>
    /// itemIdに指定されたアイテムのIDに対応したすべての変異系を返す
    /// </summary>
    /// <param name="itemId">変異Aか変異Bのどちらかをランダムに選択する変異系の前身の変異Aか白系の変異Aのアイテムのid</param>
    private List<FruitItem> getSecondaryVariantList(string itemId) {
        List<FruitItem> itemsVariant = new List<FruitItem>();
        foreach (FruitItem item in fruitsDb) {
            //原型となる元のアイテムは含めない
            if (item.variant != MAIN_VARIANT_INDEX &&
                item.Id == itemId) {
                itemsVariant.Add(item);
            }
        }
        return itemsVariant;
    }
}
