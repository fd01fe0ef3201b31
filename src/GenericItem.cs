using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using Goodies.Utils;

/// <summary>
/// A fruit a touch game shows; a tap is passed to the game through OnTouched.
/// </summary>
public class GenericItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Image m_Image;

    /// <summary>
    /// The pose from the scene, restored at the start of every round.
    /// </summary>
    public Vector3 startPosition;
    public Quaternion startRotation;

    /// <summary>
    /// Set by the game that owns the item.
    /// </summary>
    public Action<GenericItem> OnTouched;

    /// <summary>
    /// Shows fruit at the start pose, full size and opaque, undoing the last round's collect or fade.
    /// </summary>
    public void Show(FruitItem fruit)
    {
        m_Image.sprite = fruit.Texture;
        m_Image.color = new Color(m_Image.color.r, m_Image.color.g, m_Image.color.b, 1);
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        transform.localScale = Vector3.one;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnTouched != null)
        {
            OnTouched(this);
        }
    }

    /// <summary>
    /// Flies on the quadratic Bezier curve from here to the lunchbox; middle is the control
    /// point's offset from the midpoint of the two ends.
    /// </summary>
    public IEnumerator Collected(float time, Vector2 middle)
    {
        SoundManager.PlayItemFly();
        float zPosition = transform.position.z;
        Vector2 start = transform.position;
        Vector2 lunchboxPos = BaseCharacter.Instanse.Lunchbox.transform.position;
        Vector2[] points = new[] { start, (start + lunchboxPos) / 2 + middle, lunchboxPos };

        yield return StartCoroutine(GamePlayControl.Instanse.smoothlyAction((deltaTime) =>
        {
            Vector2 point = Mathematics.Bezier2DPoint(deltaTime, points);
            transform.position = new Vector3(point.x, point.y, zPosition);
        }, time));
        SoundManager.PlayInbox();
    }

    public IEnumerator FadeOut(float time)
    {
        Color color = m_Image.color;
        yield return StartCoroutine(GamePlayControl.Instanse.smoothlyAction((deltaTime) =>
        {
            m_Image.color = new Color(color.r, color.g, color.b, color.a * (1 - deltaTime));
        }, time));
    }
}
