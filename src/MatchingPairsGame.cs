using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MAX_FRUIT_COUNT cards hold pairs of different fruits; two open cards of the same fruit stay
/// open, two different ones close again. All pairs found completes the round.
/// </summary>
public class MatchingPairsGame : BaseMatchFruitGame
{
    private const int COLUMN_COUNT = 4;

    private bool isPlaying;

    /// <summary>
    /// Two cards of each of MAX_FRUIT_COUNT / 2 different fruits, shuffled and laid out in rows of
    /// COLUMN_COUNT cards, one card size apart.
    /// </summary>
    protected override void generateItemList()
    {
        base.generateItemList();
        isPlaying = false;

        HashSet<string> excludeIds = new HashSet<string>();
        List<FruitItem> fruits = new List<FruitItem>();
        for (int i = 0; i < MAX_FRUIT_COUNT / 2; i++)
        {
            FruitItem fruit = Fruits.getRandomMainItem(excludeIds);
            excludeIds.Add(fruit.Id);
            fruits.Add(fruit);
            fruits.Add(fruit);
        }
        for (int i = fruits.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            FruitItem swap = fruits[i];
            fruits[i] = fruits[j];
            fruits[j] = swap;
        }

        Vector2 cellSize = Item.GetComponent<RectTransform>().sizeDelta;
        float rowCount = (fruits.Count + COLUMN_COUNT - 1) / COLUMN_COUNT;
        for (int i = 0; i < fruits.Count; i++)
        {
            GameObject card = (GameObject)Instantiate(Item);
            card.name = Item.name + i;
            card.transform.SetParent(ItemList.transform, false);
            card.transform.localPosition = new Vector3((i % COLUMN_COUNT - (COLUMN_COUNT - 1) / 2f) * cellSize.x, ((rowCount - 1) / 2f - i / COLUMN_COUNT) * cellSize.y, 0);

            MatchItem matchItem = card.GetComponent<MatchItem>();
            matchItem.Init(fruits[i]);
            matchItem.OnTouched = onItemTouched;
            listMatchItems.Add(matchItem);
        }
    }

    protected override void AfterStartGame()
    {
        SoundManager.PlayMatchingExplanation(this);
        isPlaying = true;
    }

    /// <summary>
    /// Taps are ignored outside the round, on open cards and while a wrong pair waits to close.
    /// </summary>
    private void onItemTouched(MatchItem item)
    {
        if (!isPlaying || item.IsOpen || second != null)
        {
            return;
        }

        SoundManager.PlayItemMatchOpen();
        item.Open();
        if (first == null)
        {
            first = item;
            return;
        }

        second = item;
        if (first.Fruit.Id != second.Fruit.Id)
        {
            BaseCharacter.Instanse.failureBehavior();
            StartCoroutine(closeWrongPair());
            return;
        }

        SoundManager.PlayMatchFruit(first.Fruit.Id);
        successItemCounted += 2;
        first = null;
        second = null;
        if (successItemCounted == listMatchItems.Count)
        {
            isPlaying = false;
            isComplete = true;
            BaseCharacter.Instanse.successBehavior(GamePlayControl.Instanse.startNextGame);
        }
        else
        {
            BaseCharacter.Instanse.successBehavior();
        }
    }

    private IEnumerator closeWrongPair()
    {
        yield return new WaitForSeconds(WaitTimeAfterIncorrectMatch);
        first.Close();
        second.Close();
        first = null;
        second = null;
    }
}
