/*
 * A scene-wide abstract character that the minigames reach through its static singleton instance.
 * It holds the lunchbox, the curve that times game slide animations, and a thought bubble.
 * Subclasses supply the failure, sticker, move and idle reactions, while successBehavior by
 * default only runs the callback it is given. On Awake the bubble is hidden, and on Start the
 * object is scaled uniformly from the camera aspect. The Think methods forward to the cloud
 * component, which decides which child element is visible.
 */
using UnityEngine;
using Goodies.Singletons;
using System;

public abstract class BaseCharacter : SceneSingleton<BaseCharacter>
{
    [SerializeField]
    private Lunchbox m_Lunchbox;
    [SerializeField]
    private CharacterThoughtsCloud m_ThoughtsCloud;

    [SerializeField]
    private AnimationCurve m_ScaleByAspect;

    public Lunchbox Lunchbox
    {
        get
        {
            return m_Lunchbox;
        }
    }

    public abstract void failureBehavior();
    public abstract void stickerPlaceBehavior();
    public abstract void MoveToNextGame();
    public abstract void SetToIdlePosition();

    [Header("Control linear appearance of games and animations")]
    [SerializeField]
    private AnimationCurve m_AppearTimeCurve = new AnimationCurve();

    public AnimationCurve AppearTimeCurve
    {
        get
        {
            return m_AppearTimeCurve;
        }
    }

    protected override void Awake()
    {
        // Hides the bubble before any game asks it to show something, so m_ThoughtsCloud must be
        // assigned in the editor.
        ThinkStop();
    }

    void adjustScaleByAspect()
    {
        if (m_ScaleByAspect == null)
        {
            return;
        }

        // The curve maps aspect ratio to a uniform scale. For example, if it maps 1.78 to 0.9, the
        // character becomes (0.9, 0.9, 0.9). This needs a camera tagged as main.
        float aspectValue = m_ScaleByAspect.Evaluate(Camera.main.aspect);
        transform.localScale = new Vector3(aspectValue, aspectValue, aspectValue);
    }

    public virtual void Start()
    {
        adjustScaleByAspect();
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Runs the success reaction and invokes the finish game callback.
    /// </summary>
    /// <param name="finishGame">callback for the minigame</param>
    public virtual void successBehavior(Action finishGame = null)
    {
        // CollectItem passes a next-game callback only when the game is complete. Otherwise
        // nothing beyond an override's reaction runs.
        if (finishGame != null)
        {
            finishGame();
        }
    }

    // THOUGHT BUBBLE ##################################################
    public void ThinkEmpty()
    {
        m_ThoughtsCloud.ShowEmpty();
    }
    public void ThinkNumber(int number)
    {
        m_ThoughtsCloud.ShowNumber(number);
    }

    public void ThinkColorLetter(string letter, string color)
    {
        m_ThoughtsCloud.ShowColoredLetter(letter, color);
    }

    public void ThinkWord(string word, Color color, float scale = 0.55f)
    {
        m_ThoughtsCloud.ShowText(word, color, scale);
    }

    public void ThinkWordColor(string word, Color color)
    {
        m_ThoughtsCloud.ShowColorText(word, color);
    }

    public void ThinkShape(Sprite shape)
    {
        m_ThoughtsCloud.ShowShape(shape);
    }

    public void ThinkStop()
    {
        m_ThoughtsCloud.Hide();
    }
}
