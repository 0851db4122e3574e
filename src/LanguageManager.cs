/*
 * Loads the UI text container for the player's saved language from an XML resource, then prepares
 * the special offer descriptions.
 */
using UnityEngine;
using System.Xml.Serialization;

public static class  LanguageManager {

	public enum Languages : int
	{
		English = 0,
		Russian = 1
	}
	
	public static LanguageManager.Languages currentLanguage;
	public static LanguageContainer clientLanguage;

	public static void Init(){
        // Init reads PlayerInfoIO.language when it is called, and only "english" and "russian"
        // select a resource path.
        string language = PlayerInfoIO.language;

        switch (language)
        {
            case "english":
                clientLanguage = LanguageContainer.Load("XML/english");
                break;
            case "russian":
                clientLanguage = LanguageContainer.Load("XML/russian");
                break;
        }

        clientLanguage.InitSpecialOffersDescriptions();
	}
}
