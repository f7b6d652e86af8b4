/*
 * Declares an XAF module that adds nothing, plus an empty Editor namespace.
 */
using DevExpress.ExpressApp;

namespace PelriNo.Base.Win
{
    public class PelriNoWinModule : ModuleBase
    {
    }
}

namespace PelriNo.Base.Win.Editor
{
}
