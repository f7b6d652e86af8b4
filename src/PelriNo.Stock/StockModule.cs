/*
 * An empty module class that overrides nothing from ModuleBase and adds no members.
 */
using DevExpress.ExpressApp;

namespace PelriNo.Stock
{
    public class StockModule : ModuleBase
    {
    }
}
