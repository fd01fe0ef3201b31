/*
 * Girl version of the playable character. It uses the same side/front Spine skeleton switch as the
 * dog, but with a running animation for the move. Its success reaction is picked at random from
 * two animations. Success reports completion through a one-shot Complete handler. When a finish
 * callback is given, a backup coroutine also waits out the expected length and calls the callback
 * if the handler has not run. A shared flag object tells the backup whether the handler already
 * ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using System.Collections;

using PathologicalGames;
using Goodies.Singletons;

public class GirlCharacter : BaseCharacter
{
    [SerializeField]
    private SkeletonAnimation girl_side;
    [SerializeField]
    private SkeletonAnimation girl_front;
    [SerializeField]
    private ParticleSystem m_PtSmoke;

    [SerializeField]
    private float positiveAnimSpeed = 1;
    [SerializeField]
    private float negativeAnimSpeed = 1;

    private string[] successAnimList = new string[] { "happy", "accept" };
    

    protected override void Awake()
    {
        base.Awake();
        initCharacter();
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        girl_side.state.Event += state_Event;
    }

    private void initCharacter()
    {

        girl_front.gameObject.SetActive(false);
        girl_side.gameObject.SetActive(true);

    }

    private void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "effect" && e.String == "smoke")
        {
        }
    }

    public override void successBehavior(Action finishGame = null)
    {
        SoundManager.PlayGiggle();
        string currentAnim = String.Empty;
        // Integer Range excludes the maximum, so idAnim is 0 or 1.
        int idAnim = UnityEngine.Random.Range(0, successAnimList.Length);
        currentAnim = successAnimList[idAnim];

        girl_front.timeScale = positiveAnimSpeed;
        girl_front.state.SetAnimation(0, currentAnim, false);
        Spine.AnimationState.CompleteDelegate compDel = null;
        // A reference object is used because an int passed to the coroutine would be copied and
        // never see the handler's change.
        IntFlag finishFlag = new IntFlag() { flag = 0 };
        compDel = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // Unsubscribes first, so the handler is gone even if finishGame throws.
            girl_front.state.Complete -= compDel;
            girl_front.timeScale = 1;
            girl_front.state.SetAnimation(0, "idle", true);
            // Set before finishGame so the backup coroutine skips its own call.
            finishFlag.flag = 1;
            if (finishGame != null)                
                finishGame();
        };
        girl_front.state.Complete += compDel;

        if (finishGame != null)
        {
            // Expected real playback time is the animation length divided by speed, e.g. 1.2 s at
            // speed 2 gives 0.6 s; the backup waits 0.15 s more.
            float duration = girl_front.Skeleton.Data.FindAnimation(currentAnim).Duration / positiveAnimSpeed;
            StartCoroutine(backupAnimSwitcher(duration, finishFlag, finishGame));
        }
    }

    private class IntFlag // it was boring using wrapper for int :D
    {
        public int flag;
    }

    private IEnumerator backupAnimSwitcher(float delay, IntFlag flagObj, Action finishAction)
    {
        yield return new WaitForSeconds(delay + 0.15f);
        // A flag still at 0 means the Complete handler never ran, so the callback is called here
        // and an error event is tracked.
        if (flagObj.flag == 0)
        {
            Tracking.TrackEvent("error_success");
            Debug.LogWarning("Calling callback from backup...");
            if (finishAction != null)
                finishAction();
        }
    }

    public override void failureBehavior()
    {
        girl_front.timeScale = negativeAnimSpeed;
        girl_front.state.SetAnimation(0, "deny", false);
        Spine.AnimationState.CompleteDelegate compDel = null;
        compDel = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            girl_front.timeScale = 1;
            girl_front.state.SetAnimation(0, "idle", true);
            girl_front.state.Complete -= compDel;
        };
        girl_front.state.Complete += compDel;
    }

    public override void stickerPlaceBehavior()
    {
    }

    public override void MoveToNextGame()
    {
        BaseCharacter.Instanse.ThinkStop();
        Lunchbox.gameObject.SetActive(false);
        girl_front.gameObject.SetActive(false);
        girl_side.gameObject.SetActive(true);

        float duration = GamePlayControl.Instanse.GameAppearTime;
        // Scales run_anim so it lasts exactly the appear time, matching the background scroll of
        // the same duration.
        float timeScale = girl_side.Skeleton.Data.FindAnimation("run_anim").Duration / duration;
        girl_side.timeScale = timeScale;
        BackgroundScroller.Instanse.ScrollScreenPerTime(duration, BaseCharacter.Instanse.AppearTimeCurve);
        girl_side.state.ClearTracks();
        girl_side.state.SetAnimation(0, "run_anim", false);
        Spine.AnimationState.CompleteDelegate compDel = null;
        // When the run ends, shows the front skeleton in idle and the lunchbox, then removes
        // itself.
        compDel = delegate(Spine.AnimationState s, int t, int l)
        {
            girl_side.timeScale = 1;
            girl_side.gameObject.SetActive(false);
            girl_front.gameObject.SetActive(true);
            girl_front.state.ClearTracks();
            girl_front.state.SetAnimation(0, "idle", true);
            Lunchbox.gameObject.SetActive(true);
            girl_side.state.Complete -= compDel;
        };
        girl_side.state.Complete += compDel;
    }

    public override void SetToIdlePosition()
    {
        girl_side.timeScale = 1;
        girl_side.gameObject.SetActive(false);
        girl_front.timeScale = 1;
        girl_front.gameObject.SetActive(true);
        girl_front.state.SetAnimation(0, "idle", true);
    }
}
