/*
 * Declares an XAF module that adds nothing beyond what ModuleBase already provides.
 */
using DevExpress.ExpressApp;

namespace BS.BatchNumber.Win
{
    public class BatchNumberWinModule : ModuleBase
    {
    }
}
