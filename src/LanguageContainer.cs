/*
 * Reads one language's user-interface text from an XML text asset bundled under Resources and
 * exposes each string as a public field of LanguageContainer. Load fetches the asset and passes
 * its text to an XmlSerializer built for this type. It returns the filled object, with the
 * attribute on each field tying it to one XML element or to one wrapped list. Special offers
 * arrive as raw XML nodes, so after Load the caller must run InitSpecialOffersDescriptions to turn
 * each offer into a string array. The object holds no other state and never reloads itself.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;

/// <summary>
/// The root element of the resource must be named LanguageCollection exactly; any other root makes
/// Deserialize throw InvalidOperationException rather than return an empty container.
/// </summary>
[XmlRootAttribute("LanguageCollection")]
public class LanguageContainer
{
    /// <summary>
    /// Each string field is bound to the element named in its attribute, not to the field name, so
    /// a field can be renamed freely but the attribute text must keep matching the XML. The
    /// string.Empty initializer runs when the serializer constructs the object, so an element
    /// missing from a language file leaves its field empty instead of null.
    /// </summary>
    [XmlElementAttribute("HowToPlayNext")]
	public string HowToPlayNext = string.Empty;
    
    /// <summary>
    /// A wrapped list like this one expects a BoostDescriptions element holding Description
    /// children, one string per child in document order. List fields have no initializer, unlike
    /// the strings: if the wrapper element is absent the field stays null, and a caller indexing it
    /// will throw.
    /// </summary>
    [XmlArrayAttribute("BoostDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> BoostDescriptionsList;

    /// <summary>
    /// The field name differs from the element names here (boostNameList is read from BoostNames
    /// with BoostName items). Nothing in this class checks that the boost names and boost
    /// descriptions have the same count or order, so pairing them by index relies on the XML alone.
    /// </summary>
    [XmlArrayAttribute("BoostNames")]
    [XmlArrayItemAttribute("BoostName")]
    public List<string> boostNameList;

    /// <summary>
    /// The item name Description is reused by several lists, which works because each list is
    /// scoped by its own wrapper element.
    /// </summary>
    [XmlArrayAttribute("HowToPlayDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> HowToPlayDescriptionsList;

    [XmlElementAttribute("WorkInProgress")]
    public string WorkInProgress = string.Empty;
    
    [XmlElementAttribute("AcademyLocationZeroLevelMessage")]
    public string AcademyLocationZeroLevelMessage = string.Empty;
    
    [XmlElementAttribute("AskForLifeNoMoreLifes")]
    public string AskForLifeNoMoreLifes = string.Empty;
    
    [XmlElementAttribute("AskForLifeTimeForNextLife")]
    public string AskForLifeTimeForNextLife = string.Empty;
    
    [XmlElementAttribute("AskForLifeGetLife")]
    public string AskForLifeGetLife = string.Empty;
    
    [XmlElementAttribute("AskForLifeAskFriends")]
    public string AskForLifeAskFriends = string.Empty;
    
    [XmlElementAttribute("HighScoreLeaderboard")]
    public string HighScoreLeaderboard = string.Empty;
    
    [XmlElementAttribute("HighScoreYour")]
    public string HighScoreYour = string.Empty;
    
    [XmlElementAttribute("HighScoreResult")]
    public string HighScoreResult = string.Empty;
    
    [XmlElementAttribute("HighScorePlace")]
    public string HighScorePlace = string.Empty;
    
    [XmlElementAttribute("HighScoreGlobalRating")]
    public string HighScoreGlobalRating = string.Empty;
    
    [XmlElementAttribute("HighScoreFriendsRating")]
    public string HighScoreFriendsRating = string.Empty;
    
    [XmlElementAttribute("AskLifeMessage")]
    public string AskLifeMessage = string.Empty;
    
    [XmlElementAttribute("AskLifeTitle")]
    public string AskLifeTitle = string.Empty;
    
    [XmlElementAttribute("NotificationAskForAfter")]
    public string NotificationAskForAfter = string.Empty;
    
    [XmlElementAttribute("NotificationSend")]
    public string NotificationSend = string.Empty;
    
    [XmlElementAttribute("Authorization")]
    public string Authorization = string.Empty;
    
    /// <summary>
    /// Lower-case fields such as authorizationText, saleLabel or lifeLabel are read from elements
    /// whose names differ from the field, so search the XML by the attribute value, not by the
    /// field name.
    /// </summary>
    [XmlElementAttribute("AuthorizationText")]
    public string authorizationText = string.Empty;
    
    [XmlElementAttribute("AuthorizationTextSignIn")]
    public string AuthorizationTextSignIn = string.Empty;
    
    [XmlElementAttribute("AuthorizationTextInvite")]
    public string AuthorizationTextInvite = string.Empty;
    
    [XmlElementAttribute("AuthorizationEditProfileText")]
    public string AuthorizationEditProfileText = string.Empty;
    
    [XmlElementAttribute("AuthorizationEditProfile")]
    public string AuthorizationEditProfile = string.Empty;
    
    [XmlElementAttribute("AuthorizationEditProfileAlert")]
    public string AuthorizationEditProfileAlert = string.Empty;
    
    [XmlElementAttribute("AuthorizationEditProfileSave")]
    public string AuthorizationEditProfileSave = string.Empty;
    
    [XmlElementAttribute("Spellbook")]
    public string Spellbook = string.Empty;
    
    [XmlElementAttribute("LevelBonusTitle")]
    public string LevelBonusTitle = string.Empty;
    
    [XmlElementAttribute("LevelBonusTitleCrystals")]
    public string LevelBonusTitleCrystals = string.Empty;
    
    [XmlElementAttribute("ChestOpen")]
    public string ChestOpen = string.Empty;
    
    [XmlElementAttribute("BuySpellButton")]
    public string BuySpellButton = string.Empty;
    
    [XmlElementAttribute("LifeStore")]
    public string LifeStore = string.Empty;
    
    [XmlElementAttribute("CrystalStore")]
    public string CrystalStore = string.Empty;
    
    [XmlElementAttribute("ManaStore")]
    public string ManaStore = string.Empty;
    
    [XmlElementAttribute("StoreBestFit")]
    public string StoreBestFit = string.Empty;
    
    [XmlElementAttribute("StoreMostPopular")]
    public string StoreMostPopular = string.Empty;
    
    [XmlElementAttribute("StoreButton")]
    public string StoreButton = string.Empty;
    
    [XmlElementAttribute("StoreMana")]
    public string StoreMana = string.Empty;
    
    [XmlElementAttribute("StoreSpells")]
    public string StoreSpells = string.Empty;
    
    /// <summary>
    /// Sale feeds saleLabel, while SaleTitle, SaleBuyButton and StoreSale are separate elements.
    /// Each element name may appear only once in this class; two fields with the same element name
    /// make the XmlSerializer constructor throw.
    /// </summary>
    [XmlElementAttribute("Sale")]
    public string saleLabel = string.Empty;
    
    [XmlElementAttribute("Crystals")]
    public string crystalsLabel = string.Empty;
    
    [XmlElementAttribute("SendLifeTitle")]
    public string SendLifeTitle = string.Empty;
    
    [XmlElementAttribute("SendLifeMessage")]
    public string SendLifeMessage = string.Empty;
    
    [XmlElementAttribute("InviteFriendsTitle")]
    public string InviteFriendsTitle = string.Empty;
    
    [XmlElementAttribute("InviteFriendsMessage")]
    public string InviteFriendsMessage = string.Empty;
    
    [XmlElementAttribute("DailyBonusMessage")]
    public string DailyBonusMessage = string.Empty;
    
    [XmlElementAttribute("DailyBonusButton")]
    public string DailyBonusButton = string.Empty;
    
    [XmlElementAttribute("DailyBonusChestClosed")]
    public string DailyBonusChestClosed = string.Empty;
    
    [XmlElementAttribute("QuitMessage")]
    public string QuitMessage = string.Empty;
    
    [XmlElementAttribute("QuitMessageGamefield")]
    public string QuitMessageGamefield = string.Empty;
    
    [XmlElementAttribute("QuitButtonYes")]
    public string QuitButtonYes = string.Empty;
    
    [XmlElementAttribute("QuitButtonNo")]
    public string QuitButtonNo = string.Empty;
    
    [XmlElementAttribute("GameFinalContinue")]
    public string GameFinalContinue = string.Empty;
    
    [XmlElementAttribute("GameFinalTitleMessage")]
    public string GameFinalTitleMessage = string.Empty;
    
    [XmlElementAttribute("GameFinalMessage")]
    public string GameFinalMessage = string.Empty;
    
    [XmlElementAttribute("LevelFailed")]
    public string LevelFailed = string.Empty;
    
    [XmlElementAttribute("LevelFailedClose")]
    public string LevelFailedClose = string.Empty;
    
    [XmlElementAttribute("NewBoostContinue")]
    public string NewBoostContinue = string.Empty;
    
    [XmlElementAttribute("TutorialTapToContinue")]
    public string TutorialTapToContinue = string.Empty;
    
    [XmlElementAttribute("TutorialSkipButton")]
    public string TutorialSkipButton = string.Empty;
    
    [XmlElementAttribute("HowToPlayTitle")]
    public string HowToPlayTitle = string.Empty;
    
    [XmlElementAttribute("HowToPlayFrom")]
    public string HowToPlayFrom = string.Empty;
    
    [XmlElementAttribute("HowToPlayPrevious")]
    public string HowToPlayPrevious = string.Empty;
    
    [XmlElementAttribute("RunUpPlay")]
    public string RunUpPlay = string.Empty;
    
    [XmlElementAttribute("RunUpSignIn")]
    public string RunUpSignIn = string.Empty;
    
    [XmlElementAttribute("RunUpInviteFriends")]
    public string RunUpInviteFriends = string.Empty;
    
    /// <summary>
    /// Strings are stored verbatim, with no formatting or placeholder substitution in this class,
    /// so any counts or names shown next to them are combined by the code that displays them.
    /// </summary>
    [XmlElementAttribute("InGameMoves")]
    public string InGameMoves = string.Empty;
    
    [XmlElementAttribute("InGameNotEnoughMana")]
    public string InGameNotEnoughMana = string.Empty;
    
    [XmlElementAttribute("PlayerBonusTitle")]
    public string PlayerBonusTitle = string.Empty;
    
    [XmlElementAttribute("LevelComplete")]
    public string LevelComplete = string.Empty;
    
    [XmlElementAttribute("LevelCompleteSuccess")]
    public string LevelCompleteSuccess = string.Empty;
    
    [XmlElementAttribute("LevelCompleteReplay")]
    public string LevelCompleteReplay = string.Empty;
    
    [XmlElementAttribute("LevelCompleteContinue")]
    public string LevelCompleteContinue = string.Empty;
    
    [XmlElementAttribute("LevelCompleteInviteFriends")]
    public string LevelCompleteInviteFriends = string.Empty;
    
    [XmlElementAttribute("SettingsExit")]
    public string SettingsExit = string.Empty;
    
    [XmlElementAttribute("SettingsRestart")]
    public string SettingsRestart = string.Empty;
    
    [XmlElementAttribute("LibraryTitle")]
    public string LibraryTitle = string.Empty;
    
    [XmlElementAttribute("LibraryInstock")]
    public string LibraryInstock = string.Empty;
    
    [XmlElementAttribute("SpellbookFlagText")]
    public string SpellbookFlagText = string.Empty;
    
    [XmlElementAttribute("Life")]
    public string lifeLabel = string.Empty;
    
    [XmlElementAttribute("Mana")]
    public string manaLabel = string.Empty;
    
    [XmlElementAttribute("NotEnoughMovesButtonNo")]
    public string NotEnoughMovesButtonNo = string.Empty;
    
    [XmlElementAttribute("NotEnoughMovesPlayOn")]
    public string NotEnoughMovesPlayOn = string.Empty;
    
    [XmlElementAttribute("NotEnoughMoneyCrystals")]
    public string NotEnoughMoneyCrystals = string.Empty;
    
    [XmlElementAttribute("NotEnoughMoneyBuy")]
    public string NotEnoughMoneyBuy = string.Empty;
    
    [XmlElementAttribute("NoInternetConnection")]
    public string NoInternetConnection = string.Empty;
    
    [XmlElementAttribute("NewBoost")]
    public string NewBoost = string.Empty;
    
    [XmlElementAttribute("NotEnoughMoves")]
    public string NotEnoughMoves = string.Empty;
    
    [XmlElementAttribute("NotEnoughMovesTitle")]
    public string NotEnoughMovesTitle = string.Empty;
    
    [XmlElementAttribute("NotEnoughMovesMessage")]
    public string NotEnoughMovesMessage = string.Empty;
    
    [XmlElementAttribute("NotEnoughMovesButtonBuy")]
    public string NotEnoughMovesButtonBuy = string.Empty;
    
    [XmlElementAttribute("Spells")]
    public string Spells = string.Empty;
    
    [XmlElementAttribute("Notifications")]
    public string notificationLabel = string.Empty;
    
    [XmlElementAttribute("NotificationsAccept")]
    public string notificationAcceptLabel = string.Empty;
    
    [XmlElementAttribute("NotificationAskFor")]
    public string NotificationAskFor = string.Empty;
    
    [XmlElementAttribute("PlayButton")]
    public string playButton = string.Empty;

    [XmlElementAttribute("RunUpLevel")]
    public string RunUpLevel = string.Empty;
    
    [XmlElementAttribute("RunUpTargetPoints")]
    public string RunUpTargetPoints = string.Empty;
    
    [XmlElementAttribute("RunUpTargetGet")]
    public string RunUpTargetGet = string.Empty;
    
    [XmlElementAttribute("RunUpTargetCollect")]
    public string RunUpTargetCollect = string.Empty;
    
    [XmlElementAttribute("LevelCompleteNext")]
    public string LevelCompleteNext = string.Empty;
    
    [XmlElementAttribute("LevelCompleteCongratulations")]
    public string LevelCompleteCongratulations = string.Empty;
    
    [XmlElementAttribute("LevelCompleteAgain")]
    public string LevelCompleteAgain = string.Empty;
    
    [XmlElementAttribute("LevelCompleteFailure")]
    public string LevelCompleteFailure = string.Empty;
    
    [XmlElementAttribute("LevelCompleteNotEnough")]
    public string LevelCompleteNotEnough = string.Empty;
    
    [XmlElementAttribute("LockedBoostMessage")]
    public string LockedBoostMessage = string.Empty;
    
    [XmlElementAttribute("RunUpPoints")]
    public string RunUpPoints = string.Empty;
    
    [XmlElementAttribute("RunUpSelectBoosts")]
    public string RunUpSelectBoosts = string.Empty;
    
    [XmlElementAttribute("RunUpTargets")]
    public string RunUpTargets = string.Empty;
    
    [XmlElementAttribute("SaleTitle")]
    public string SaleTitle = string.Empty;
    
    [XmlElementAttribute("SaleBuyButton")]
    public string SaleBuyButton = string.Empty;
    
    [XmlElementAttribute("SaleLaterButton")]
    public string SaleLaterButton = string.Empty;
    
    [XmlElementAttribute("SettingsPause")]
    public string SettingsPause = string.Empty;
    
    [XmlElementAttribute("SettingsAuthorization")]
    public string SettingsAuthorization = string.Empty;
    
    [XmlElementAttribute("Settings")]
    public string Settings = string.Empty;
    
    [XmlElementAttribute("SettingsHighScores")]
    public string SettingsHighScores = string.Empty;
    
    [XmlElementAttribute("SettingsHowtoplay")]
    public string SettingsHowtoplay = string.Empty;
    
    /// <summary>
    /// Within this class the language names are only display strings from the current file; no code
    /// here maps them to a resource path.
    /// </summary>
    [XmlElementAttribute("SettingsEnglish")]
    public string SettingsEnglish = string.Empty;
    
    [XmlElementAttribute("SettingsRussian")]
    public string SettingsRussian = string.Empty;
    
    [XmlElementAttribute("SettingsSpanish")]
    public string SettingsSpanish = string.Empty;
    
    [XmlElementAttribute("SettingsFrom")]
    public string SettingsFrom = string.Empty;
    
    [XmlElementAttribute("SettingsGerman")]
    public string SettingsGerman = string.Empty;
    
    [XmlElementAttribute("SettingsFrench")]
    public string SettingsFrench = string.Empty;
    
    [XmlElementAttribute("SettingsLanguages")]
    public string SettingsLanguages = string.Empty;
    
    [XmlElementAttribute("SettingsItalic")]
    public string SettingsItalic = string.Empty;
    
    [XmlElementAttribute("Mail")]
    public string Mail = string.Empty;
    
    [XmlElementAttribute("Map")]
    public string Map = string.Empty;
    
    /// <summary>
    /// The Store element feeds shopLabel; the Store-prefixed elements that follow are separate
    /// strings.
    /// </summary>
    [XmlElementAttribute("Store")]
    public string shopLabel = string.Empty;
    
    [XmlElementAttribute("StoreSale")]
    public string StoreSale = string.Empty;
    
    [XmlElementAttribute("StoreCrystals")]
    public string StoreCrystals = string.Empty;
    
    [XmlElementAttribute("StoreLife")]
    public string StoreLife = string.Empty;

    [XmlArrayAttribute("SaleDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> SaleDescriptionsList;
    
    /// <summary>
    /// The items are declared as object, so the serializer has no type to map an offer's children
    /// onto and yields each offer as an XmlNode array of its contents instead. This list is raw
    /// input for InitSpecialOffersDescriptions and is null when the SpecialOffersDescriptions
    /// element is missing.
    /// </summary>
    [XmlArrayAttribute("SpecialOffersDescriptions")]
    [XmlArrayItemAttribute("offer")]
    public List<object> SpecialOffersDescriptionsObjList;
    /// <summary>
    /// This field has no XML attribute, but as a public member the serializer still maps it to an
    /// element named after the field. InitSpecialOffersDescriptions appends to it one string array
    /// per offer, in the same order as the raw list, so index i matches offer i in the XML.
    /// </summary>
    public List<string[]> SpecialOffersDescriptionsList;
    
    /// <summary>
    /// There is one list per tutorial, each a wrapper of Description items. The fields are not in
    /// numeric order, and TutorialZeroDescriptionList lacks the plural s used by the others, so
    /// look them up by exact name.
    /// </summary>
    [XmlArrayAttribute("TutorialEightDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialEightDescriptionsList;
    
    [XmlArrayAttribute("TutorialElevenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialElevenDescriptionsList;
    
    [XmlArrayAttribute("TutorialFiveDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialFiveDescriptionsList;
    
    [XmlArrayAttribute("TutorialFourDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialFourDescriptionsList;
    
    [XmlArrayAttribute("TutorialFourteenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialFourteenDescriptionsList;
    
    [XmlArrayAttribute("TutorialNineteenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialNineteenDescriptionsList;
    
    [XmlArrayAttribute("TutorialOneDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialOneDescriptionsList;
    
    [XmlArrayAttribute("TutorialSevenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialSevenDescriptionsList;
    
    [XmlArrayAttribute("TutorialTenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialTenDescriptionsList;
    
    [XmlArrayAttribute("TutorialThirteenDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialThirteenDescriptionsList;
    
    [XmlArrayAttribute("TutorialThreeDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialThreeDescriptionsList;
    
    [XmlArrayAttribute("TutorialTwoDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialTwoDescriptionsList;
    
    [XmlArrayAttribute("TutorialZeroDescriptions")]
    [XmlArrayItemAttribute("Description")]
    public List<string> TutorialZeroDescriptionList;
    
	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create the instance before filling
	/// its fields. Adding a constructor with parameters without keeping this one makes the
	/// XmlSerializer constructor in Load throw.
	/// </summary>
	public LanguageContainer()
	{
	}

    /// <summary>
    /// The path is a Resources path without the file extension; for example, a file at
    /// Resources/Lang/English.xml is loaded with "Lang/English". Resources.Load returns null when
    /// no TextAsset exists there, and text.text then throws NullReferenceException, so a bad path
    /// fails here and not later.
    /// </summary>
    public static LanguageContainer Load(string path)
    {
        TextAsset text = Resources.Load<TextAsset>(path);
        
        XmlSerializer serializer = new XmlSerializer(typeof(LanguageContainer));
        StringReader readText = new StringReader(text.text);
        
        // Deserialize returns an instance of the type the serializer was built for, so the as cast
        // yields the container. On malformed XML, or on a value that cannot fit a field, it throws
        // InvalidOperationException out of Load instead of returning null.
        LanguageContainer langFile = serializer.Deserialize(readText) as LanguageContainer;
        
        // The container already holds its own copies of the strings, so the reader can be closed
        // before returning.
        readText.Close();
        
        return langFile;
    }

   /// <summary>
   /// This must run after Load and before any use of SpecialOffersDescriptionsList. Both lists must
   /// exist: a null raw list throws on Count, and the destination list is not created here, so it
   /// must already be non-null. Each call appends, so running it twice leaves every offer in the
   /// list twice.
   /// </summary>
   public void InitSpecialOffersDescriptions()
    {
        for (int i = 0; i < SpecialOffersDescriptionsObjList.Count; i++)
        {
            // Each offer must come back from the serializer as XmlNode[]. Any other item type
            // makes the as cast return null, and list.Length then throws NullReferenceException.
            XmlNode[] list = SpecialOffersDescriptionsObjList[i] as XmlNode[];
            // The array is sized to the node count, so an offer with three nodes gives a string
            // array of length three, with index j holding the text of the j-th node.
            string[] newNode = new string[list.Length];
          
            for (int j = 0; j < list.Length; j++)
            {
                // InnerText joins all the text beneath a node, so a nested child element adds only
                // its text, with the markup dropped.
                newNode[j] = list[j].InnerText;
            }

            SpecialOffersDescriptionsList.Add(newNode);
		}
    }

}
