// Stand-in for the Boo and UnityScript runtime assemblies: the scripts only name their
// namespaces in `using` lines, so empty namespace markers are all they need.
namespace Boo.Lang { class NamespaceMarker { } }
namespace Boo.Lang.Runtime { class NamespaceMarker { } }
namespace UnityScript.Lang { class NamespaceMarker { } }
