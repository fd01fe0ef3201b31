using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Goodies.Singletons;

/// <summary>
/// Runs the game scene: places the build's character, starts the first selected mini-game and
/// moves from one selected game to the next.
/// </summary>
public class GamePlayControl : SceneSingleton<GamePlayControl>
{
    #region Editor config
    [SerializeField]
    private List<BaseMinigame> m_Games;
    [SerializeField]
    private float m_GameAppearTime = 1.5f;
    #endregion

    private BaseMinigame currentGame;

    #region Public interface
    public float GameAppearTime
    {
        get { return m_GameAppearTime; }
    }
    #endregion

    /// <summary>
    /// The character is placed here, not in Start, so BaseCharacter.Instanse exists before any
    /// game starts.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        setPersonagePosition();
    }

    void Start()
    {
        currentGame = getSelectedGames()[0];
        currentGame.StartGame(true);
    }

    private void setPersonagePosition()
    {
        BuildSettings buildConfig = Resources.Load("BuildConfigAsset") as BuildSettings;

        GameObject pGame = (GameObject)Instantiate(buildConfig.personageGamePosition);
        pGame.name = buildConfig.personageGamePosition.name;
        GameObject personageGamePosition = pGame.GetComponent<CharacterMenuPosition>().position;

        GameObject personage = (GameObject)Instantiate(buildConfig.personageGame, personageGamePosition.transform.position, buildConfig.personageGame.transform.rotation);
        personage.name = buildConfig.personageGame.name;
    }

    /// <summary>
    /// The wired games whose level is selected, in wiring order; an empty selection means all.
    /// </summary>
    private List<BaseMinigame> getSelectedGames()
    {
        List<BaseMinigame> selectedGames = m_Games.FindAll(game => GameData.Instance.listSelectedLevels.Contains(getGameType(game)));
        return selectedGames.Count > 0 ? selectedGames : m_Games;
    }

    private static GameData.TYPE_LEVEL getGameType(BaseMinigame game)
    {
        if (game is MatchingPairsGame)
        {
            return GameData.TYPE_LEVEL.MATCHING_PAIRS;
        }
        if (game is StickersGame)
        {
            return GameData.TYPE_LEVEL.STICKERS;
        }
        return GameData.TYPE_LEVEL.COUNTING;
    }

    #region Public functions
    /// <summary>
    /// Finishes the current game and starts another selected one; with one game selected it is
    /// played again.
    /// </summary>
    public void startNextGame()
    {
        List<BaseMinigame> selectedGames = getSelectedGames();
        HashSet<int> excludeIndex = new HashSet<int>();
        if (selectedGames.Count > 1)
        {
            excludeIndex.Add(selectedGames.IndexOf(currentGame));
        }

        currentGame.FinishGame(false);
        currentGame = selectedGames[getRandomIndex(selectedGames.Count, excludeIndex)];
        currentGame.StartGame();
    }

    /// <summary>
    /// Random index below count that is not in exclude (which may be null); throws when every
    /// index is excluded.
    /// </summary>
    public int getRandomIndex(int count, HashSet<int> exclude)
    {
        List<int> validIndexes = new List<int>();
        for (int i = 0; i < count; i++)
        {
            if (exclude == null || !exclude.Contains(i))
            {
                validIndexes.Add(i);
            }
        }
        return validIndexes[UnityEngine.Random.Range(0, validIndexes.Count)];
    }

    /// <summary>
    /// Calls action once a frame with the elapsed part of time, from 0 up to exactly 1 at the end.
    /// </summary>
    public IEnumerator smoothlyAction(Action<float> action, float time)
    {
        float currentTime = 0;
        while (currentTime < time)
        {
            action(currentTime / time);
            yield return new WaitForEndOfFrame();
            currentTime += Time.deltaTime;
        }
        action(1);
    }
    #endregion
}
