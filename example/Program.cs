// The host's part: loads StockWinModule into the application and opens an item's detail view.
using System;
using System.Linq;
using DevExpress.ExpressApp;
using PelriNo.BO.Stock;
using PelriNo.Stock.Win;

namespace Example
{
    internal static class Program
    {
        private static void Main()
        {
            XafApplication application = new XafApplication();
            // Modules have to be in the collection before Setup, because Setup is what builds the
            // editor, exported type and controller lists printed below.
            application.Modules.Add(new StockWinModule());
            application.Setup();
            Console.WriteLine("Modules: " + string.Join(", ", application.Modules.Select(m => m.GetType().Name)));
            Console.WriteLine("Property editors: " + string.Join(", ", application.PropertyEditorTypes.Keys));
            Console.WriteLine("Exported types: " + string.Join(", ", application.ExportedTypes.Select(t => t.Name)));
            Console.WriteLine("Controllers: " + string.Join(", ", application.ControllerTypes.Select(t => t.Name)));
            // The stock is created in a fresh object space and stays uncommitted while its detail
            // view is open.
            IObjectSpace objectSpace = application.CreateObjectSpace();
            Stocks stock = objectSpace.CreateObject<Stocks>();
            stock.StockCode = "A01";
            application.ShowViewStrategy.ShowView(new ShowViewParameters(application.CreateDetailView(objectSpace, stock)), new ShowViewSource(null, null));
            // Only active controllers are listed. Enabled.ResultValue is true only when every
            // entry in that list is true.
            foreach (Controller controller in application.ShowViewStrategy.Windows[0].Controllers.Where(c => c.Active))
            {
                foreach (DevExpress.ExpressApp.Actions.ActionBase action in controller.Actions)
                {
                    Console.WriteLine("Action on Stocks: " + action.Caption + (action.Enabled.ResultValue ? " (enabled)" : " (disabled)"));
                }
            }
        }
    }
}
