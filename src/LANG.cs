/// <summary>
/// Text ids in Resources/Language/LanguageData.xml read by name (cast to int for
/// LanguageManger.GetText).
/// </summary>
public enum LANG
{
	NEW_VERSION = 1007,		// a newer version is out: update now?
	RECEIPT_NOTING = 1008	// the game data could not be received: try again?
}
