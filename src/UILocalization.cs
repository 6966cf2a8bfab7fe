/*
 * Sets this object's UI Text to the localized value keyed by the GameObject's name, or leaves it
 * unchanged when no Localize instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalization : MonoBehaviour {

	void Start()
	{
		if (Localize.Instance != null)
		{
			gameObject.GetComponent<Text>().text = Localize.Instance.GetTextValue(gameObject.name);
		}
	}
}
