using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of one key picked at random from localizedKey and picks again on each language
/// change or UpdateString call.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizedTextRandom : MonoBehaviour
{
    public string[] localizedKey;

    private Text textObject;

    public LocalizedTextRandom()
    {
    }

    void Start()
    {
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
        // Integer Random.Range excludes the max, so the index is in [0, Length). At least one key
        // is required, because Range(0, 0) returns 0.
        textObject.text = LanguageManager.Instance.GetTextValue(localizedKey[Random.Range(0, localizedKey.Length)]);
    }

    public void UpdateString()
    {
        // Call before showing so each appearance can pick a different key.
        OnChangeLanguage(LanguageManager.Instance);
    }
}
