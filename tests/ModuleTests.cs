/*
 * Builds the application through Host and checks its module order, registered editors, exported
 * types, controller count and updaters.
 */
using System.Linq;
using Xunit;

namespace PelriNo.Stock.Win.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void SetupLoadsTheRequiredModulesEditorsAndControllers()
        {
            DevExpress.ExpressApp.XafApplication application = Host.Create();
            // Sequence equality, so the modules must load in exactly this order.
            Assert.Equal(new[] { "StockModule", "SystemWindowsFormsModule", "HtmlPropertyEditorWindowsFormsModule", "PelriNoWinModule", "SerialNumberWinModule", "BatchNumberWinModule", "StockWinModule" },
                application.Modules.Select(m => m.GetType().Name));
            // Only these three names must appear among the keys, and extra editors still pass.
            Assert.Subset(application.PropertyEditorTypes.Keys.ToHashSet(), new[] { "StockTakeAdjustmentReferenceNoPropertyEditor", "PackingStockPropertyEditor", "PackingQtyStockPropertyEditor" }.ToHashSet());
            Assert.Equal(new[] { "BatchUpdateStockOBForm" }, application.ExportedTypes.Select(t => t.Name));
            Assert.Equal(9, application.ControllerTypes.Distinct().Count());
            // Both arguments are null here.
            Assert.Empty(application.Modules.Last().GetModuleUpdaters(null, null));
        }
    }
}
