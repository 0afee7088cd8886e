// Namespaces that the files import without using a type of them; each needs one type to exist.
namespace NETCommon.Xml
{
	internal static class NamespaceAnchor { }
}

namespace NETCommon.Drawing
{
	internal static class NamespaceAnchor { }
}

namespace NETCommon.Design
{
	internal static class NamespaceAnchor { }
}

namespace NETCommon.WinFormsEx
{
	internal static class NamespaceAnchor { }
}
