/// <summary>
/// Holds constant share-message templates and per-instance strings for a static data sheet
/// identifier and a static data path.
/// </summary>
public class Config
{
    public const string SHARE_TWEET = "Hey @LPSimulator";
    public const string MAIL_TWEET_TEMPLATE = "I am offered to LP a brand new %GENRE% game called %TITLE% by %AUTHOR% in @LPSimulator. Worth it?";

    public string StaticDataSheetID = "YOUR_STATIC_DATA_SHEET_ID";
    public string StaticDataPath = "staticdata";

    public Config()
    {
    }
}
