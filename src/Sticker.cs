/*
 * Lets a sticker be dragged in world space and placed by dropping it inside the game's target
 * rectangle. Begin-drag records the start position and turns on the particle emission of the first
 * child, end-drag turns it off again. A drop strictly between the two corner transforms locks the
 * sticker and reports it to the game. It is then reparented and plays a randomly chosen animation;
 * any other drop snaps it back to the start position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Sticker : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public StickersGame stickersGame;

    private Vector3 startPos;
    private int numAnim; 

    /// <summary>
    /// Once cleared after a successful placement, all three handlers do nothing, so a placed
    /// sticker can't be picked up again.
    /// </summary>
    private bool move = true;

    #region IBeginDragHandler implementation
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (move)
        {
            SoundManager.PlayPickSticker();

            startPos = transform.position;
            transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = true;
        }
    }
    #endregion


    #region IDragHandler implementation
    public void OnDrag(PointerEventData eventData)
    {
        if (move)
        {
            // The pointer is mapped through the camera that received the press, and z is forced to
            // 0 so the sticker stays on the game plane.
            Vector3 worldPosition = eventData.pressEventCamera.ScreenToWorldPoint(eventData.position);
            transform.position = new Vector3(worldPosition.x, worldPosition.y, 0);
        }
    }
    #endregion


    #region IEndDragHandler implementation
    public void OnEndDrag(PointerEventData eventData)
    {
        if (move)
        {
            SoundManager.PlayPickSticker();

            transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;

            // The comparisons are strict, so a drop exactly on an edge counts as outside and the
            // sticker returns to its start position.
            if ((transform.position.x > stickersGame.cornerLD.position.x) &&
                (transform.position.x < stickersGame.cornerRU.position.x) &&
                (transform.position.y > stickersGame.cornerLD.position.y)&&
                (transform.position.y < stickersGame.cornerRU.position.y))
            {
                // The integer Range excludes its upper bound, so this picks 0 to 3, and the game's
                // anim list needs at least four clips.
                numAnim = Random.Range(0, 4);
                move = false;
                stickersGame.FinishGame(this.gameObject);

                transform.SetParent(stickersGame.stickerParrent);

                // The clip is registered under a name built from the index, so index 2 is added
                // and played as "Sticker2".
                gameObject.GetComponent<Animation>().AddClip(stickersGame.anim[numAnim], "Sticker" + numAnim.ToString());
                gameObject.GetComponent<Animation>().clip = stickersGame.anim[numAnim];
                gameObject.GetComponent<Animation>().enabled = true;

                gameObject.GetComponent<Animation>().Play("Sticker" + numAnim.ToString());     
            }
            else
            {
                transform.position = startPos;
            }    
        }
    }
    #endregion
}
