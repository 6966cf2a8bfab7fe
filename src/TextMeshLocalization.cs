/*
 * On Start, sets this object's TextMesh to the localized text keyed by the GameObject's name and
 * applies a sorting order. An option replaces the first space with a line break. Nothing changes
 * when no Localize instance exists.
 */
using UnityEngine;

public class TextMeshLocalization : MonoBehaviour 
{	
	public bool isNewLineInstadeOfSpace; 
	public int orderInLayer = 999;

	void Start ()
	{
		if (Localize.Instance != null)
		{
            gameObject.GetComponent<MeshRenderer>().sortingOrder = orderInLayer;
			if (!isNewLineInstadeOfSpace)
			{
                gameObject.GetComponent<TextMesh>().text =
                    Localize.Instance.GetTextValue(gameObject.name);
			}
			else
			{

				string str = Localize.Instance.GetTextValue(gameObject.name);
				// The check is > 0, so a space at index 0 is left alone. For example, "PLAY NOW"
				// becomes "PLAY\nNOW".
				if (str.IndexOf(" ") > 0) 
					str = TextMeshLocalization.ReplaceSpace(str, str.IndexOf(" "), 1 , "\n");
				
				gameObject.GetComponent<TextMesh>().text = str;
			}
		}
	}

    private static string ReplaceSpace(string str, int index, int length, string replace)
    {
        // Min keeps the removal inside the string when fewer than length characters remain.
        return str.Remove(index, Mathf.Min(length, str.Length - index))
            .Insert(index, replace);
    }

}
