/*
 * Picks a language code at startup and hands it to the shared LanguageManager: a fixed English
 * code in debug mode, otherwise a code mapped from the device's system language. Static helpers
 * then look up localized strings through that stored manager and write them into UI Text
 * components. The manager is held in a static field, so the helpers need some instance's Start to
 * have run first.
 */
using UnityEngine;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine.UI;

public class SmartLoc : MonoBehaviour
{
	public bool debug = false;
	/// <summary>
	/// In debug mode this same instance becomes currentLang, and Start overwrites its name with
	/// "en".
	/// </summary>
	public Language debugLang = new Language();

    private string text;
	/// <summary>
	/// Shared by every SmartLoc instance and by the static helpers; it is null until some
	/// instance's Start assigns it.
	/// </summary>
	private static LanguageManager languageManager;

	public class Language
	{
		public string name { get; set; }
	}

	/// <summary>
	/// Static, so it holds the language chosen by whichever instance ran Start last.
	/// </summary>
	public static Language currentLang { get; set; }

	private void Start ()
	{
		// Debug mode forces English; otherwise the system language decides the code.
		if (debug) {
			currentLang = debugLang;
			currentLang.name = "en";
		}
		else {
			currentLang = GetSystemLanguage ();
		}

		languageManager = LanguageManager.Instance;
		// Subscribes before calling ChangeLanguage, then asks the manager to switch to the chosen
		// code.
		languageManager.OnChangeLanguage += OnChangeLanguage;
		languageManager.ChangeLanguage (currentLang.name);
	}

	/// <summary>
	/// Stores the manager passed in by the change event into the shared static field.
	/// </summary>
	private void OnChangeLanguage (LanguageManager languageMgr)
	{
		languageManager = languageMgr;
	}

	/// <summary>
	/// Treats the argument as a lookup key and returns the manager's value for it.
	/// </summary>
	public static string GetLocalizedText (string text)
	{
		return languageManager.GetTextValue (text);
	}

	/// <summary>
	/// Maps Application.systemLanguage to a code; for example, Swedish gives "sv". Ukrainian shares
	/// "ru" with Russian, and Unknown or any unlisted language falls back to "en", so the initial
	/// currentLang value is always replaced.
	/// </summary>
	public Language GetSystemLanguage ()
	{
		Language lang = currentLang;

		switch (Application.systemLanguage) {
		case SystemLanguage.Dutch:
			lang = GetLanguage ("nl");
			break;
		case SystemLanguage.Danish:
			lang = GetLanguage ("da");
			break;
		case SystemLanguage.English:
			lang = GetLanguage ("en");
			break;
		case SystemLanguage.French:
			lang = GetLanguage ("fr");
			break;
		case SystemLanguage.Finnish:
			lang = GetLanguage ("fi");
			break;
		case SystemLanguage.German:
			lang = GetLanguage ("de");
			break;
		case SystemLanguage.Greek:
			lang = GetLanguage ("el");
			break;
		case SystemLanguage.Italian:
			lang = GetLanguage ("it");
			break;
		case SystemLanguage.Indonesian:
			lang = GetLanguage ("id");
			break;
		case SystemLanguage.Japanese:
			lang = GetLanguage ("ja");
			break;
		case SystemLanguage.Korean:
			lang = GetLanguage ("ko");
			break;
		case SystemLanguage.Portuguese:
			lang = GetLanguage ("pt");
			break;
		case SystemLanguage.Russian:
			lang = GetLanguage ("ru");
			break;
		case SystemLanguage.Spanish:
			lang = GetLanguage ("es");
			break;
		case SystemLanguage.Ukrainian:
			lang = GetLanguage ("ru");
			break;
		case SystemLanguage.ChineseSimplified:
			lang = GetLanguage ("zh-CHS");
			break;
		case SystemLanguage.ChineseTraditional:
			lang = GetLanguage ("zh-CHT");
			break;
		case SystemLanguage.Chinese:
			lang = GetLanguage ("ch");
			break;
		case SystemLanguage.Vietnamese:
			lang = GetLanguage ("vi");
			break;
		case SystemLanguage.Turkish:
			lang = GetLanguage ("tr");
			break;
		case SystemLanguage.Thai:
			lang = GetLanguage ("th");
			break;
		case SystemLanguage.Swedish:
			lang = GetLanguage ("sv");
			break;
		case SystemLanguage.Unknown:
			lang = GetLanguage ("en");
			break;
		default:
			lang = GetLanguage ("en");
			break;
		}

		return lang;
	}

	/// <summary>
	/// Finds a child transform by name under gameObject, takes its Text component, and sets it to
	/// the value looked up with originalText as the key.
	/// </summary>
	public static void SetLocalizedText (GameObject gameObject, string txtCompName, string originalText)
	{
		Text txtComp = gameObject.transform.FindChild (txtCompName).GetComponent<Text> ();
		txtComp.text = GetLocalizedText (originalText);
	}

	/// <summary>
	/// Works like GetLocalizedText but turns each "&lt;BR&gt;" marker into a newline, so
	/// "A&lt;BR&gt;B" shows as two lines.
	/// </summary>
	public static void SetLocalizedTextField (Text txtComp, string originalText)
	{
		txtComp.text = GetLocalizedText (originalText).Replace ("<BR>", "\n");
	}

	/// <summary>
	/// Builds a fresh Language object on each call.
	/// </summary>
	Language GetLanguage (string name)
	{
		return new Language { name = name };
	}

	void OnDestroy () 
	{
		// The static field can hold a manager stored by another instance; this check skips
		// unsubscribing when none has been set.
		if (languageManager) {
			// Make sure that we unsubscribe when the object is destroyed.
			languageManager.OnChangeLanguage -= OnChangeLanguage;
		}
	}

}
