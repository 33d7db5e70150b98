// Stand-in for the outside namespace priderix.jenkins (not the real code): five game files import it
// and use nothing from it.
namespace priderix.jenkins
{
	// A namespace with no type is not written into the assembly, so the game's `using` would not
	// find it; this empty type keeps the namespace there.
	internal static class NamespaceAnchor
	{
	}
}
