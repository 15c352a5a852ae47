using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Shows the text for localizedKey and refreshes it on every language change.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour 
	{
		[SerializeField]
		public string localizedKey = "INSERT_KEY_HERE";

		private Text textObject;

		public LocalizedText()
		{
		}

		void Start()
		{
			// The Text is cached before the handler is registered, so the handler never sees it
			// unset.
			textObject = GetComponent<Text>();

			// Register the delegate with the LanguageManager instance
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;

			// Force an initial update for the current language
			this.OnChangeLanguage(languageManager);
		}

		void OnDestroy()
		{
			// Unregister the delegate from the LanguageManager instance if the LanguageManager is still available
			if (LanguageManager.HasInstance == true)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		// Delegate which gets executed when the active language has been changed
		private void OnChangeLanguage(LanguageManager languageManager)
		{
            // Reads the current instance rather than the argument; both refer to the same manager
            // here.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
