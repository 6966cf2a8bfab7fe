/*
 * Shows which language button is selected by swapping the sprite on each button's BG child image.
 * At Start it marks the button whose name matches the current language. A tap switches Localize to
 * the tapped button's name and refreshes the title.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start also runs in the editor.
/// </summary>
[ExecuteInEditMode()]
public class LanguagePage : MonoBehaviour
{
	public GameObject parent;
	public Text languageTitle;
	public Sprite selectedSprite;
	public Sprite deselectedSprite;

	public GameObject[] buttons;

	void Start ()
	{
        SelectAndDeselect(Localize.currentLanguage);
	}

    public void ChangeLanguage(GameObject g)
	{
		// The button's GameObject name serves as the language key and must match a language file
		// name.
		Localize.Instance.ChangeLanguage (g.name);
		languageTitle.text = Localize.Instance.GetTextValue("language");
		SelectAndDeselect(g);
	}

	void SelectAndDeselect(GameObject selectedButton)
	{
        for (var i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			if(selectedButton == button)
			{
				// Each button needs a child named BG with an Image component, or this lookup
				// throws.
				Image image = button.transform.Find("BG").gameObject.GetComponent<Image>();
				image.sprite = selectedSprite;
			}
			else
			{
				Image image = button.transform.Find("BG").gameObject.GetComponent<Image>();
				image.sprite = deselectedSprite;
			}
		}
	}

	void SelectAndDeselect(string selectedButtonName)
	{
		for(int i = 0; i<buttons.Length;i++)
		{
			GameObject button = buttons[i];
			if(selectedButtonName == button.name)
			{
				Image image = button.transform.Find("BG").gameObject.GetComponent<Image>();
				image.sprite = selectedSprite;
			}
			else
			{
				Image image = button.transform.Find("BG").gameObject.GetComponent<Image>();
				image.sprite = deselectedSprite;
			}
		}
	}

}
