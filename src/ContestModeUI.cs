/// <summary>
/// PlayerPrefs keys under which the contest mode keeps the player's contest user name and, per
/// user name, the e-mail address.
/// </summary>
public class ContestModeUI
{
    public const string prefsUserName = "ContestUserName";
    public const string prefsEmail = "ContestEmail_";
}
