/*
 * Loads one language table at a time from a text asset in Resources/Languages and answers text
 * lookups by key. The first Awake picks the saved language, or else the system language if it is
 * listed, or else English. ChangeLanguage saves the choice and rebuilds the dictionary from lines
 * of the form key,value. GetMemberName turns an expression such as () => Messages.ok into "ok", so
 * Messages field names act as keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.IO;

public class Localize : MonoBehaviour
{
    private const string LANGUAGE_KEY = "LOCALIZE_KEY";

	/// <summary>
	/// Instance field, so it starts false on every new instance; only the instance that becomes
	/// Instance loads a language in Init.
	/// </summary>
	private bool isSaved = false;
    
    private List<string> availableLanguages = new List<string>();
    private List <string[]> keyValuePair = new List<string[]> ();

    public enum Languages {
        English,
        Chinese,
        Portuguese,
        Indonesian,
        Korean,
        Italian,
        Dutch,
        German,
        Urdu,
        Japanese,
        Spanish,
        Swedish,
        Russian,
        Hebrew,
        Turkish,
        Vietnamese,
        Arabic,
        Romanian,
        Polish,
        Greek,
        French,
    }

    public static Localize Instance;

	/// <summary>
	/// Static and shared; LanguagePage reads it to mark the selected button.
	/// </summary>
	public static String  currentLanguage = Localize.Languages.English.ToString();
    
    private Dictionary<string,string> currentLanguageKeyPair = new Dictionary<string, string>();

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (Instance == null)
        {
            InitAvailableLanguages();
            Instance = this;

            if (!isSaved)
            {
                isSaved = true;
                // PlayerPrefs.GetString returns an empty string for a missing key, which makes the
                // code fall back to the system language.
                currentLanguage = PlayerPrefs.GetString(LANGUAGE_KEY) != string.Empty
                    ? PlayerPrefs.GetString(LANGUAGE_KEY)
                    : GetAvailableLanguage();
                ChangeLanguage (currentLanguage);
            }
        }
    }

    private string GetAvailableLanguage()
    {
        // Compares the name of Unity's SystemLanguage value with the list. For example, German
        // gives "German", which is listed, so it is used.
        return availableLanguages.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : Languages.English.ToString();
    }

    private void InitAvailableLanguages()
    {
        availableLanguages.Add(Languages.English.ToString());
        availableLanguages.Add(Languages.Chinese.ToString());
        availableLanguages.Add(Languages.Portuguese.ToString());
        availableLanguages.Add(Languages.Indonesian.ToString());
        availableLanguages.Add(Languages.Korean.ToString());
        availableLanguages.Add(Languages.Italian.ToString());
        availableLanguages.Add(Languages.Dutch.ToString());
        availableLanguages.Add(Languages.German.ToString());
        availableLanguages.Add(Languages.Urdu.ToString());
        availableLanguages.Add(Languages.Japanese.ToString());
        availableLanguages.Add(Languages.Spanish.ToString());
        availableLanguages.Add(Languages.Swedish.ToString());
        availableLanguages.Add(Languages.Russian.ToString());
        availableLanguages.Add(Languages.Hebrew.ToString());
        availableLanguages.Add(Languages.Turkish.ToString());
        availableLanguages.Add(Languages.Vietnamese.ToString());
        availableLanguages.Add(Languages.Arabic.ToString());
        availableLanguages.Add(Languages.Romanian.ToString());
        availableLanguages.Add(Languages.Polish.ToString());
        availableLanguages.Add(Languages.Greek.ToString());
        availableLanguages.Add(Languages.French.ToString());

    }

    //for test purpose
    private void SaveDefaultLanguage()
    {
        // Writes each Messages field as a name,value line into a file named after the current
        // language, then reloads that language.
        for (var i = 0; i < typeof (Messages).GetFields().Length; i++)
        {
            FieldInfo field = typeof (Messages).GetFields()[i];
            string[] r = new string[2] {field.Name, field.GetValue (null).ToString ()};
            keyValuePair.Add (r);
        }

        string[][] output = new string[keyValuePair.Count][];
        for (int i = 0; i < output.Length; i++)
        {
            output[i] = keyValuePair[i];
        }
        
        int length = output.GetLength(0);
        string delimiter = ",";
        
        StringBuilder sb = new StringBuilder();
        
        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));
        string filePath = GetPath ();

        StreamWriter outStream = File.CreateText(filePath);
        outStream.WriteLine(sb);
        outStream.Close();
        ChangeLanguage(currentLanguage);
    }
    
    public void ChangeLanguage(string languageKey)
    {
        // Cleared first, so after a switch only keys from the new file remain.
        currentLanguageKeyPair.Clear ();
        currentLanguage = languageKey;
        PlayerPrefs.SetString(LANGUAGE_KEY, currentLanguage);
        // Lines may end in \r\n or \n, whatever the device uses.
        string[] lineArrays = new string[GetAllText ().Split (new string[]{"\r\n", "\n"}, StringSplitOptions.RemoveEmptyEntries).Length];
        for (int i = 0; i < lineArrays.Length; i++)
        {
            lineArrays [i] = GetAllText ().Split (new string[]{"\r\n", "\n"}, StringSplitOptions.RemoveEmptyEntries) [i];
        }

        for (int i = 0; i < lineArrays.Length; i++)
        {
            string message = lineArrays [i];
            // Splits at the first comma only, so values may hold commas. For example, "ok,OK,
            // fine" gives the key "ok" and the value "OK, fine".
            string[] generateKeyValue = message.Split (new char[]{ ',' }, 2);
            // A line without a comma yields one element, so [1] throws IndexOutOfRangeException
            // and the line is skipped. A repeated key makes Add throw ArgumentException, which
            // this catch does not handle.
            try {
                currentLanguageKeyPair.Add (generateKeyValue [0], generateKeyValue [1]);

            } catch (IndexOutOfRangeException exception) {
                Console.Write (exception);
            }
        }
    }

    public string GetTextWithVariableKey(string key)
    {
        // Throws KeyNotFoundException for a missing key, unlike GetTextValue.
        return currentLanguageKeyPair [key];
    }

    public string GetTextValue(string key)
    {
        // Returns an empty string for a missing key, so UI text goes blank instead of throwing.
        return !currentLanguageKeyPair.ContainsKey(key) ? string.Empty : currentLanguageKeyPair[key];
    }

    public static string GetVariablesName(string variable, [System.Runtime.CompilerServices.CallerArgumentExpression("variable")] string expression = null)
    {
        // The compiler fills expression with the caller's argument text. For example,
        // GetVariablesName(Messages.ok) gets "Messages.ok" and returns "ok".
        return expression.Substring(expression.LastIndexOf('.') + 1);
    }

    public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
    {
        // The cast throws InvalidCastException if the lambda body is not a plain member access.
        MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
        return expressionBody.Member.Name;
    }

    private String GetAllText()
    {
        // If no asset has that name, the as cast yields null and reading text throws
        // NullReferenceException.
        var data = Resources.Load("Languages/" + currentLanguage) as TextAsset;
        return data.text;
    }

    private string GetPath()
    {
        return Application.persistentDataPath + currentLanguage + ".csv";
    }
}
