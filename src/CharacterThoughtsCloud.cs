/*
 * Shows one thing at a time in a thought bubble: a number, a coloured letter, a text, a colour
 * word or a shape. Each Show method deactivates the other display elements and then activates one.
 * Where possible it uses a sprite from the editor lists, found by a name built from the input, and
 * falls back to a text element when none matches. Only ShowEmpty, and ShowColoredLetter through
 * it, activate the root; the other methods change the child elements only.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterThoughtsCloud : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ThoughtsUiRoot;
    [SerializeField]
    private Text m_NumbersText;
    [SerializeField]
    private Text m_GenericText;
    [SerializeField]
    private Image m_ImageShape;
    [SerializeField]
    private Image m_ImageNumber;
    [SerializeField]
    private Image m_ImageWord;
    [SerializeField]
    private Image m_ColorLetter;
    [SerializeField]
    private Color[] numbersColors;
    [SerializeField]
    private List<Sprite> m_NumberSprites;
    [SerializeField]
    private List<Sprite> m_ColorWordsSprites;
    [SerializeField]
    private float m_ColorWordsSpritesWidth;
    [SerializeField]
    private float m_ColorWordsSpritesHeight;
    [SerializeField]
    private List<Sprite> m_ColorLetterSprites;

	/// <summary>
	/// This FontScaler is the text fallback for colour words that have no sprite.
	/// </summary>
	[SerializeField] private FontScaler newText;

    // Use this for initialization
    public void Awake()
    {
    }

    public void Start()
    {
    }

    void Update()
    {
    }

    public void Show()
    {
        m_ThoughtsUiRoot.SetActive(true);
    }

    public void Hide()
    {
        // Toggles only the root, so the child element chosen last stays set up while the bubble is
        // hidden.
        m_ThoughtsUiRoot.SetActive(false);
    }

    public void ShowEmpty()
    {
        Show();
        m_ColorLetter.gameObject.SetActive(false);
        m_GenericText.gameObject.SetActive(false);
        m_ImageShape.gameObject.SetActive(false);
        m_NumbersText.gameObject.SetActive(false);
        m_ImageNumber.gameObject.SetActive(false);
        m_ImageWord.gameObject.SetActive(false);
		newText.gameObject.SetActive(false);
    }

    public void ShowNumber(int number)
    {
        m_ColorLetter.gameObject.SetActive(false);
        m_ImageWord.gameObject.SetActive(false);
        m_GenericText.gameObject.SetActive(false);
        m_ImageShape.gameObject.SetActive(false);
        m_ImageNumber.gameObject.SetActive(false);
        m_NumbersText.gameObject.SetActive(false);
		newText.gameObject.SetActive(false);

        // Sprite names follow "W_" plus the number, so 3 looks for "W_3".
        Sprite numberSprite = findNumberSprite(number);
        if (numberSprite != null)
        {
            m_ImageNumber.gameObject.SetActive(true);
            m_ImageNumber.sprite = numberSprite;
            m_ImageNumber.preserveAspect = true;
            m_ImageNumber.SetNativeSize();
        }
        else
        {
            m_NumbersText.gameObject.SetActive(true);
            m_NumbersText.text = string.Format("{0}", number);
            // Colours are indexed from 1, so number 1 uses numbersColors[0]; with the check Length
            // >= number, the last colour in the array is used too.
            if (numbersColors != null && number > 0 && numbersColors.Length >= number)
            {
                m_NumbersText.color = numbersColors[number-1];
            }
        }
    }

    private Sprite findNumberSprite(int number)
    {
        string findName = string.Format("W_{0}", number);
        // Find returns null when no name matches, which sends ShowNumber to the plain text path.
        // Names are compared exactly, so case matters.
        return m_NumberSprites.Find(p => p.name == findName);
    }

    private Sprite findWordSprite(string txt)
    {
        // The text is lowercased, so "Red" looks for "c_red". Sprite names must be lowercase to
        // match.
        string findName = string.Format("c_{0}", txt.ToLower());
        return m_ColorWordsSprites.Find(p => p.name == findName);
    }

    public void ShowColoredLetter(string letter, string color)
    {
        // Hides all children and activates the root before one element is chosen.
        ShowEmpty();

        // Both parts are lowercased, so letter "A" with colour "Red" looks for "L_a_red".
        string findName = string.Format("L_{0}_{1}", letter.ToLower(), color.ToLower());
        Sprite s = m_ColorLetterSprites.Find(p => p.name == findName);
        if (s != null)
        {
            m_ColorLetter.gameObject.SetActive(true);
            m_ColorLetter.sprite = s;
        }
        else
        {
            // The fallback always uses yellow at scale 0.55, whatever colour name was requested.
            ShowText(letter, Color.yellow, 0.55f);
        }
    }

    public void ShowText(string text, Color color, float textScale)
    {
        m_ColorLetter.gameObject.SetActive(false);
        m_ImageWord.gameObject.SetActive(false);
        m_ImageNumber.gameObject.SetActive(false);
        m_NumbersText.gameObject.SetActive(false);
        m_ImageShape.gameObject.SetActive(false);
		newText.gameObject.SetActive(false);

        m_GenericText.gameObject.SetActive(true);
        m_GenericText.text = text;
        m_GenericText.color = color;
        // The scale applies uniformly to the text element's transform.
        m_GenericText.transform.localScale = Vector3.one * textScale;
    }

    public void ShowColorText(string text, Color color)
    {
        m_ColorLetter.gameObject.SetActive(false);
        m_ImageWord.gameObject.SetActive(false);
        m_ImageNumber.gameObject.SetActive(false);
        m_NumbersText.gameObject.SetActive(false);
        m_ImageShape.gameObject.SetActive(false);
        m_GenericText.gameObject.SetActive(false);
		newText.gameObject.SetActive(false);

        Sprite sprite = findWordSprite(text);
        if (sprite != null)
        {
            m_ImageWord.gameObject.SetActive(true);
            m_ImageWord.sprite = sprite;
            // Fits the sprite in the reference box keeping its proportions: for a 200x50 box and a
            // 100x100 sprite, rateW is 0.5 and rateH is 2, giving 50 by 50.
            float rateW = sprite.rect.width / m_ColorWordsSpritesWidth;
            float rateH = sprite.rect.height / m_ColorWordsSpritesHeight;
            float width;
            float height;
            // Equal ratios take this branch, and both branches give the same size in that case.
            if (rateW >= rateH)
            {
                width = m_ColorWordsSpritesWidth;
                height = sprite.rect.height / rateW;
            }
            else
            {
                width = sprite.rect.width / rateH;
                height = m_ColorWordsSpritesHeight;
            }
            m_ImageWord.rectTransform.sizeDelta = new Vector2(width, height);
        }
        else
        {
			// The fallback passes the raw text and colour to the FontScaler, so words without a
			// sprite still appear.
			newText.gameObject.SetActive(true);
			newText.setText(text);
			newText.setColor(color);
        }
    }

    public void ShowShape(Sprite shape)
    {
        m_ColorLetter.gameObject.SetActive(false);
        m_ImageWord.gameObject.SetActive(false);
        m_ImageNumber.gameObject.SetActive(false);
        m_NumbersText.gameObject.SetActive(false);
        m_GenericText.gameObject.SetActive(false);
		newText.gameObject.SetActive(false);
        m_ImageShape.gameObject.SetActive(true);

        // The shape is shown as given, with no size or aspect adjustment.
        m_ImageShape.sprite = shape;
    }
}
