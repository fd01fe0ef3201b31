/*
 * Runs the life cycle of a minigame panel. StartGame activates the canvas and sizes it to the
 * camera, lets the subclass prepare, then moves the character. It then slides the panel in from
 * one screen width to the right, or places it at once, before fading in the title and calling
 * AfterStartGame. FinishGame fades the title out and slides the panel one screen width to the
 * left, then sets the canvas state and raises OnGameFinished. CollectItem flies an item along a
 * curve and then triggers the character's success reaction.
 */
using Goodies.Singletons;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public abstract class BaseMinigame : MonoBehaviour
{

    #region Editor config
    [SerializeField]
    private Canvas m_GameCanvas;
    [SerializeField]
    private Text m_GameTitle;
    [SerializeField]
    private LunchboxData m_LunchboxData;
    /// <summary>
    /// This is the canvas height in canvas units; the width follows the aspect ratio. At 16:9 the
    /// canvas is about 1365.3 by 768.
    /// </summary>
    [SerializeField]
    private float m_ReferenceCanvasHeight = 768;
    [SerializeField]
    private FruitsDatabase fruitsDatabase;
    [SerializeField]
    private float m_FadeTitleTime = 0.2f;
    #endregion

    /// <summary>
    /// Set back to false by every StartGame call.
    /// </summary>
    protected bool isComplete;

    #region Public interface
    public event Action OnGameStarted;
    public event Action OnGameAppeared;
    public event Action OnGameFinished;

    public Canvas GameCanvas
    {
        get { return m_GameCanvas; }
    }

    protected LunchboxData LunchBoxDataConfig
    {
        get { return m_LunchboxData; }
    }

    protected string GameTitle
    {
        get { return m_GameTitle.text; }
        set { m_GameTitle.text = value; }
    }

    protected FruitsDatabase Fruits
    {
        get
        {
            return fruitsDatabase;
        }
    }
    #endregion

    #region Private functions
    protected Camera mainCamera;
    protected RectTransform cachedRectTransform;

    public virtual void Awake()
    {
        // Makes the title fully transparent at load so it can fade in once the panel has appeared.
        FadeInTitleAction(0);
        mainCamera = Camera.main;
        cachedRectTransform = GetComponent<RectTransform>();
        // Assigning empty delegates replaces any handlers added before Awake. It also lets the
        // events be invoked without null checks.
        OnGameAppeared = delegate { };
        OnGameStarted = delegate { };
        OnGameFinished = delegate { };
    }

    public void Start()
    {
        
    }

    void Update()
    {
        // Forwards each frame to OnGameUpdate, so subclasses override that rather than Update.
        OnGameUpdate();
    }

    protected abstract void AfterStartGame();

    protected abstract void BeforeStartGame();

    private void SetupCanvas()
    {
        mainCamera = Camera.main;
        m_GameCanvas.worldCamera = mainCamera;
        cachedRectTransform.localPosition = new Vector3(0,0,0);
        // The Vector3 is converted to a Vector2 size. With aspect 1.5 and height 768, the size
        // becomes 1152 by 768.
        cachedRectTransform.sizeDelta = new Vector3(mainCamera.aspect * m_ReferenceCanvasHeight, m_ReferenceCanvasHeight);
    }

    private void FadeOutTitleAction(float deltaTime)
    {
        // Alpha is 1 minus the value passed in, so a value rising from 0 to 1 fades the title out.
        // The RGB channels are kept.
        Color newColor = new Color(m_GameTitle.color.r, m_GameTitle.color.g, m_GameTitle.color.b, 1.0f - deltaTime);
        m_GameTitle.color = newColor;
    }

    private void FadeInTitleAction(float deltaTime)
    {
        Color newColor = new Color(m_GameTitle.color.r, m_GameTitle.color.g, m_GameTitle.color.b, deltaTime);
        m_GameTitle.color = newColor;
    }

    #endregion
    #region Virtual/Abstract functions
    /// <summary>
    /// Called every frame.
    /// </summary>
    public virtual void OnGameUpdate()
    {
    }

    #endregion

    #region Public functions
    public void StartGame(bool startImmediate = false)
    {
        isComplete = false;
        m_GameCanvas.gameObject.SetActive(true);
        // The canvas is activated before being sized. BeforeStartGame runs before OnGameStarted,
        // so listeners see the prepared game.
        SetupCanvas();
        BeforeStartGame();
        OnGameStarted();

        // The same flag both picks the character's move or idle position and skips the slide.
        if (!startImmediate)
        {
            BaseCharacter.Instanse.MoveToNextGame();
        }
        else
        {
            BaseCharacter.Instanse.SetToIdlePosition();
        }

        // This callback runs only when the panel has reached the centre, either after the slide or
        // at once.
        doGameAppear(() =>
        {
            AdManager.Instance.ScreenIsDone();
            Tracking.TrackEvent("start_mg_" + name.ToLower());
            StartCoroutine(GamePlayControl.Instanse.smoothlyAction((deltaTime)=>{
                FadeInTitleAction(deltaTime);
            },m_FadeTitleTime));
            AfterStartGame();
            OnGameAppeared();
        }, startImmediate);
    }

    /// <summary>
    /// The active flag decides whether the canvas stays active after it has slid out.
    /// </summary>
    public void FinishGame(bool active)
    {
		SoundManager.PlaySuccess ();
        StartCoroutine(GamePlayControl.Instanse.smoothlyAction((deltaTime) =>
        {
            FadeOutTitleAction(deltaTime);
        }, m_FadeTitleTime));
        doGameDisappear(active, () =>
        {
            Tracking.TrackEvent("finish_mg_" + name.ToLower());
            OnGameFinished();
        });
    }

    protected virtual void OnItemTouched(GenericItem item)
    {
    }

    /// <summary>
    /// This computes the middle control point for the item's flight toward the lunchbox. For a
    /// lunchbox at (3, 4), the perpendicular is (-4, 3), which normalizes to (-0.8, 0.6).
    /// Multiplied by the default -600, the middle point is (480, -360).
    /// </summary>
    protected virtual IEnumerator CollectItem(GenericItem item, bool isComplete = false)
    {
        // Perpendicular with line from lunchbox to center with length = 1
        Vector2 lunchboxPos = BaseCharacter.Instanse.Lunchbox.transform.position;
        // The line runs from the world origin to the lunchbox, so (-y, x) is perpendicular to it.
        Vector2 perpendicular = new Vector2(-lunchboxPos.y, lunchboxPos.x);

        // Square quadratic Bezier curve
        Vector2 mediumPoint = perpendicular.normalized * LunchBoxDataConfig.DistanceOfPerpendicularForMiddlePoint;

        yield return StartCoroutine(item.Collected(LunchBoxDataConfig.CollectTime, mediumPoint));
        // Scaling to zero hides the item without deactivating it.
        item.gameObject.transform.localScale = Vector3.zero;

        if (isComplete)
        {
            // Only a completing collection passes startNextGame, so the next game starts after the
            // character's success reaction.
            BaseCharacter.Instanse.successBehavior(GamePlayControl.Instanse.startNextGame);
        }
        else
        {
            BaseCharacter.Instanse.successBehavior();
        }
    }

    private void doGameAppear(Action finishCallback, bool immediate = true)
    {
        SetupCanvas();
        float zPosition = transform.position.z;
        // The orthographic size is half the view height, so aspect × size × 2 is one view width.
        // With size 5 and aspect 1.6, the panel starts 16 units to the right. The z value is kept
        // from the panel.
        Vector3 startPosition = mainCamera.transform.position + mainCamera.aspect * mainCamera.orthographicSize * 2 * Vector3.right;
        startPosition.z = zPosition;
        cachedRectTransform.position = startPosition;

        Vector3 finishPosition = mainCamera.transform.position;
        finishPosition.z = zPosition;

        if (immediate)
        {
            cachedRectTransform.position = finishPosition;
            if (finishCallback != null)
            {
                finishCallback();
            }
        }
        else
        {
            StartCoroutine(slide(startPosition, finishPosition, true, finishCallback));
        }
    }

    private void doGameDisappear(bool active, Action finishCallback)
    {
        float zPosition = transform.position.z;

        Vector3 startPosition = mainCamera.transform.position;
        startPosition.z = zPosition;
        cachedRectTransform.position = startPosition;

        // This mirrors the entry: the panel leaves one full view width to the left of the camera.
        Vector3 finishPosition = mainCamera.transform.position + mainCamera.aspect * mainCamera.orthographicSize * 2 * Vector3.left;
        finishPosition.z = zPosition;

        StartCoroutine(slide(startPosition, finishPosition, active, finishCallback));
    }

    private IEnumerator slide(Vector3 startPosition, Vector3 finishPosition, bool active = true, Action finishCallback = null)
    {
        float currentTime = 0;
        AnimationCurve timeCurve = BaseCharacter.Instanse.AppearTimeCurve;
        float animDuration = GamePlayControl.Instanse.GameAppearTime;
        // Time advances after the yield, so the first frame draws the start position. Each frame
        // divides by the current GameAppearTime, so that value is read again every frame.
        while (currentTime <= animDuration)
        {
            float normTime = currentTime / GamePlayControl.Instanse.GameAppearTime;
            if (timeCurve != null)
            {
                normTime = timeCurve.Evaluate(normTime);
            }
            cachedRectTransform.position = Vector3.Lerp(startPosition, finishPosition, normTime);
            yield return new WaitForEndOfFrame();
            currentTime += Time.deltaTime;
        }

        // Snaps to the exact end point, whatever the curve returned on the last frame.
        cachedRectTransform.position = finishPosition;
        // The canvas state changes only after the slide ends, so FinishGame(false) hides the panel
        // once it is off screen.
        m_GameCanvas.gameObject.SetActive(active);
        if (finishCallback != null)
        {
            finishCallback();
        }
    }
    #endregion

    //region Class definition
    /// <summary>
    /// In this class you have all the customizable vars the minigames might need, set from Editor and eventually by code.
    /// </summary>
    [System.Serializable]
    protected class LunchboxData
    {
        #region Editor's fields
        [SerializeField]
        private float _collectTime = 1;
        [SerializeField]
        private float _distanceOfPerpendicularForMiddlePoint = -600;
        #endregion

        #region Public interface
        public float CollectTime
        {
            get { return _collectTime; }
        }

        public float DistanceOfPerpendicularForMiddlePoint
        {
            get { return _distanceOfPerpendicularForMiddlePoint; }
        }
        #endregion
    }
    //endregion
}
