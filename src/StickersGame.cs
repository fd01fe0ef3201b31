using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The child drags a sticker onto the board between cornerLD and cornerRU; the first one placed
/// completes the round.
/// </summary>
public class StickersGame : BaseMinigame
{
    public Transform cornerLD;
    public Transform cornerRU;
    public Transform stickerParrent;
    /// <summary>
    /// Sticker picks one of the first four clips for a placed sticker.
    /// </summary>
    public AnimationClip[] anim;

    #region Editor config
    [SerializeField]
    private List<GameObject> m_StickerPrefabs;
    [SerializeField]
    private Transform m_StickerList;
    #endregion

    private List<GameObject> stickers = new List<GameObject>();

    /// <summary>
    /// A placed sticker stays locked, so each round removes the last round's stickers and puts
    /// fresh copies of the prefabs in their places under m_StickerList.
    /// </summary>
    protected override void BeforeStartGame()
    {
        foreach (GameObject sticker in stickers)
        {
            Destroy(sticker);
        }
        stickers.Clear();

        foreach (GameObject prefab in m_StickerPrefabs)
        {
            GameObject sticker = (GameObject)Instantiate(prefab);
            sticker.name = prefab.name;
            sticker.transform.SetParent(m_StickerList, false);
            sticker.transform.localPosition = prefab.transform.localPosition;
            sticker.GetComponent<Sticker>().stickersGame = this;
            stickers.Add(sticker);
        }
    }

    protected override void AfterStartGame()
    {
        SoundManager.PlayStikerExplanation();
    }

    /// <summary>
    /// Called by a sticker dropped on the board; only the first drop of a round moves on.
    /// </summary>
    public void FinishGame(GameObject sticker)
    {
        if (isComplete)
        {
            return;
        }
        isComplete = true;
        BaseCharacter.Instanse.stickerPlaceBehavior();
        BaseCharacter.Instanse.successBehavior(GamePlayControl.Instanse.startNextGame);
    }
}
