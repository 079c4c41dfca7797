// Stand-in for Google Play Games: the namespaces the scripts import but take nothing from.
// Each internal marker only makes its namespace exist, so that the scripts' using lines resolve.
namespace GooglePlayGames.BasicApi
{
    internal static class NamespaceMarker
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal static class NamespaceMarker
    {
    }
}

namespace GooglePlayGames.BasicApi.Quests
{
    internal static class NamespaceMarker
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    internal static class NamespaceMarker
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    internal static class NamespaceMarker
    {
    }
}
