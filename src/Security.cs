// Button_Click imports this namespace and uses nothing from it.
namespace Security
{
}
