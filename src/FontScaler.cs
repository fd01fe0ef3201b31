using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the text and colour of the Text it drives; without one set in the inspector it uses the
/// Text on its own object.
/// </summary>
public class FontScaler : MonoBehaviour
{
	[SerializeField] private Text m_Text;

	private Text TextComponent
	{
		get
		{
			if (m_Text == null)
				m_Text = GetComponent<Text>();
			return m_Text;
		}
	}

	public void setText(string text)
	{
		TextComponent.text = text;
	}

	public void setColor(Color color)
	{
		TextComponent.color = color;
	}
}
