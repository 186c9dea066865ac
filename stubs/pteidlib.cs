// Stand-in for pteidlib, a citizen-card middleware that no registry serves: ListMenus.cs and
// Sentido.cs import its namespace and call nothing of it.
namespace pteidlib
{
}
