namespace Privador.UI.Util
{
    /// <summary>
    /// MainMenu reaches the text helpers under this name; they are the global TextUtils.
    /// </summary>
    public class TextUtils : global::TextUtils
    {
    }
}
