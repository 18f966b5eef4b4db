/// <summary>
/// Language ids of texts used in several places.
/// </summary>
public class CommonLanguageStringKeys
{
    public const string POPUP_QUIT_TITLE = "POPUP_QUIT_TITLE";
    public const string POPUP_QUIT_MESSAGE = "POPUP_QUIT_MESSAGE";
    public const string POPUP_NETWORK_ERROR_TITLE = "POPUP_NETWORK_ERROR_TITLE";
    public const string POPUP_NETWORK_ERROR_MESSAGE = "POPUP_NETWORK_ERROR_MESSAGE";
}
