using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// A card of the matching game: shows its back until opened, then its fruit. A tap is passed to the
/// game through OnTouched.
/// </summary>
public class MatchItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Image m_Image;
    [SerializeField]
    private Sprite m_BackSprite;

    /// <summary>
    /// Set by the game that owns the card.
    /// </summary>
    public Action<MatchItem> OnTouched;

    private FruitItem fruit;
    private bool isOpen;

    public FruitItem Fruit
    {
        get { return fruit; }
    }

    public bool IsOpen
    {
        get { return isOpen; }
    }

    public void Init(FruitItem fruit)
    {
        this.fruit = fruit;
        Close();
    }

    public void Open()
    {
        isOpen = true;
        m_Image.sprite = fruit.Texture;
    }

    public void Close()
    {
        isOpen = false;
        m_Image.sprite = m_BackSprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnTouched != null)
        {
            OnTouched(this);
        }
    }
}
