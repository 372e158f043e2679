/*
 * Runs a language picker. Start hides the list and ShowLanguages opens it. SelectLanguage treats
 * the clicked object's name as the language, stores it on the shared Localization and closes the
 * list. Every frame, Update looks up Localization again and relabels the button with the current
 * language's localized text.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour
{
    public GameObject languages;
    public UILabel languageSelectorButtonLabel;
    public Localization localization;

    // Use this for initialization
    void Awake()
    {
       localization = GameObject.Find("Localization").GetComponent<Localization>();

    }

    void Start()
    {
        languages.SetActive(false);
        localization = GameObject.Find("Localization").GetComponent<Localization>();
    }

    public void ShowLanguages()
    {
        languages.SetActive(true);
    }

    public void SelectLanguage(GameObject go)
    {
        Debug.Log("SelectLanguage function with GameObject: " + go + " received");
        if(go == null) return;
        // An entry object named X sets currentLanguage to X, and the button then shows Get(X).
        string lang = go.name;
        if (Localization.instance != null)
        {
            Localization.instance.currentLanguage = lang;
        }
        languageSelectorButtonLabel.text = Localization.instance.Get(lang);
        languages.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        localization = GameObject.Find("Localization").GetComponent<Localization>();
        languageSelectorButtonLabel.text = localization.Get(localization.currentLanguage);
    }
}
