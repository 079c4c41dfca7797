// VersionCheckerUI imports this namespace and uses nothing from it.
namespace GameModeManagerNameSpace
{
}
