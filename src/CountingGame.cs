using UnityEngine;

/// <summary>
/// Shows items of one fruit; the character thinks of a number N and each tap counts one
/// aloud and sends it to the lunchbox. The N-th tap completes the round.
/// </summary>
public class CountingGame : BaseTouchFruitsGame
{
    private int countFruits;
    private bool isPlaying;

    public override void Awake()
    {
        base.Awake();
        foreach (GenericItem item in GenericItemList)
        {
            item.OnTouched = OnItemTouched;
        }
    }

    /// <summary>
    /// Shows up to MAX_FRUIT_COUNT items of one fruit; N is fewer than them, so the last tap leaves
    /// some to fade.
    /// </summary>
    protected override void fillItemList()
    {
        isPlaying = false;
        FruitItem fruit = Fruits.getRandomMainItem();
        for (int i = 0; i < GenericItemList.Count; i++)
        {
            GenericItem item = GenericItemList[i];
            item.gameObject.SetActive(i < MAX_FRUIT_COUNT);
            if (i < MAX_FRUIT_COUNT)
            {
                item.Show(fruit);
                genericItemList.Add(item);
            }
        }
        countFruits = Random.Range(MIN_FRUIT_COUNT, genericItemList.Count);
    }

    /// <summary>
    /// ThinkEmpty opens the bubble (the move to this game closed it) before the number is shown.
    /// </summary>
    protected override void AfterStartGame()
    {
        BaseCharacter.Instanse.ThinkEmpty();
        BaseCharacter.Instanse.ThinkNumber(countFruits);
        SoundManager.PlayCountingExplanation(this, countFruits);
        isPlaying = true;
    }

    /// <summary>
    /// Taps count only while the round runs and only on items not yet collected.
    /// </summary>
    protected override void OnItemTouched(GenericItem item)
    {
        if (!isPlaying || !genericItemList.Contains(item))
        {
            return;
        }

        successItemCounted++;
        SoundManager.PlayCountFruits(successItemCounted);
        if (successItemCounted == countFruits)
        {
            isPlaying = false;
            isComplete = true;
        }
        StartCoroutine(CollectItem(item, isComplete));
    }
}
