// Stand-in for the UI framework's Windows Forms system and HTML editor modules: not the library;
// modules with nothing in them, and the namespaces the module names only by a using.
namespace DevExpress.ExpressApp.Win.SystemModule
{
    public sealed class SystemWindowsFormsModule : ModuleBase
    {
    }
}

namespace DevExpress.ExpressApp.HtmlPropertyEditor.Win
{
    public sealed class HtmlPropertyEditorWindowsFormsModule : ModuleBase
    {
    }
}

namespace DevExpress.Persistent.Validation
{
    internal class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Win.EditorsAdapters
{
    internal class NamespaceMarker
    {
    }
}
