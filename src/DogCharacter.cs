/*
 * Dog version of the playable character. It switches between a side-view Spine skeleton, used
 * while leaping to the next game, and a front-view skeleton for idle, accept and deny. Each
 * reaction plays once at a configured speed. A one-shot Complete handler then restores normal
 * speed and the looping idle. MoveToNextGame fits the leap to the game appear time and starts the
 * background scroll for the same duration.
 */
using System;
using UnityEngine;
using Spine;
using PathologicalGames;
using Goodies.Singletons;

public class DogCharacter : BaseCharacter 
{
    [SerializeField]
    private SkeletonAnimation dog_side;
    [SerializeField]
    private SkeletonAnimation dog_front;
    [SerializeField]
    private ParticleSystem m_PtSmoke;

    [SerializeField]
    private float positiveAnimSpeed = 1;
    [SerializeField]
    private float negativeAnimSpeed = 1;

    protected override void Awake()
    {
        base.Awake();
        initCharacter();
    }
	
	// Use this for initialization
	public override void Start()
	{
        base.Start();
        // Subscribed in Start, after base setup; events are only listened for on the side
        // skeleton.
        dog_side.state.Event += state_Event;
    }

    private void initCharacter()
    {
        dog_front.gameObject.SetActive(false);
        dog_side.gameObject.SetActive(true);
    }

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "effect" && e.String == "smoke")
        {
        }
    }

    public override void successBehavior(Action finishGame = null)
    {
        SoundManager.PlayGiggle();		

        dog_front.timeScale = positiveAnimSpeed;
        dog_front.state.SetAnimation(0, "accept", false);
        // Declared as null first so the delegate can refer to itself and unsubscribe after one
        // completion; if it stayed attached, it would also run on later completions, such as each
        // loop of idle.
        Spine.AnimationState.CompleteDelegate compDel = null;
        compDel = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // The finish callback runs before the front skeleton goes back to idle.
            if (finishGame != null)
                finishGame();
			
            dog_front.timeScale = 1;
            dog_front.state.SetAnimation(0, "idle", true);
            dog_front.state.Complete -= compDel;
        };
        dog_front.state.Complete += compDel;						
    }

    public override void failureBehavior()
    {
        dog_front.timeScale = negativeAnimSpeed;
        dog_front.state.SetAnimation(0, "deny", false);
        Spine.AnimationState.CompleteDelegate compDel = null;
        compDel = delegate(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            dog_front.timeScale = 1;
            dog_front.state.SetAnimation(0, "idle", true);
            dog_front.state.Complete -= compDel;
        };
        dog_front.state.Complete += compDel;
    }

    public override void stickerPlaceBehavior()
    {
    }

    public override void MoveToNextGame()
    {
        BaseCharacter.Instanse.ThinkStop();
        Lunchbox.gameObject.SetActive(false);
        dog_front.gameObject.SetActive(false);
        dog_side.gameObject.SetActive(true);
        float duration = GamePlayControl.Instanse.GameAppearTime;
        // The time scale makes the leap last exactly the appear time, e.g. a 2 s leap over 1 s
        // plays at scale 2.
        float timeScale = dog_side.Skeleton.Data.FindAnimation("leap2").Duration / duration;
        dog_side.timeScale = timeScale;
        BackgroundScroller.Instanse.ScrollScreenPerTime(duration, BaseCharacter.Instanse.AppearTimeCurve);
        // Clears the side skeleton's tracks so the leap starts on an empty track.
        dog_side.state.ClearTracks();
        dog_side.state.SetAnimation(0, "leap2", false);
        Spine.AnimationState.CompleteDelegate compDel = null;				
        // When the leap ends, switches to the front skeleton in idle and shows the lunchbox, then
        // removes itself.
        compDel = delegate(Spine.AnimationState s, int t, int l)
        {
            dog_side.timeScale = 1;
            dog_side.gameObject.SetActive(false);
            dog_front.gameObject.SetActive(true);
            dog_front.state.ClearTracks();
            dog_front.state.SetAnimation(0, "idle", true);
            Lunchbox.gameObject.SetActive(true);								
            dog_side.state.Complete -= compDel;
        };
        dog_side.state.Complete += compDel;
    }

    /// <summary>
    /// Resets both skeletons to normal speed and shows the front one in idle at once, without
    /// waiting for any animation.
    /// </summary>
    public override void SetToIdlePosition()
    {
        dog_side.timeScale = 1;
        dog_side.gameObject.SetActive(false);
        dog_front.timeScale = 1;
        dog_front.gameObject.SetActive(true);
        dog_front.state.SetAnimation(0, "idle", true);
    }
}
