// MainMenu imports this namespace and uses nothing from it.
namespace Privador.Multiplayer
{
}
