//
// Localization example script for UGUI text objects
//

using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Localized text.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour 
	{
		private Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";
		
		private void Start ()
		{
			// Cached before the first OnChangeLanguage call, which writes to it; RequireComponent
			// ensures the Text exists.
			textObject = GetComponent<Text>();
			
			// Subscribe to the change language event.
			LanguageManager languageManager = LanguageManager.Instance;
			// Subscribing before the initial refresh means later language switches also update
			// this text, not just the first one.
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Update the asset values.
			OnChangeLanguage(languageManager);
		}
		
		private void OnDestroy () 
		{
			// Unsubscribe to the change language event.
			if(LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
