/*
 * Registers the Windows Forms part of the stock module with the application. It declares three
 * custom property editors as regular types, one exported business type, and the controllers for
 * merging, serial numbers and other stock screens. It provides no database updaters.
 * InitializeComponent lists the modules that must be loaded along with this one.
 */
#pragma warning disable 1591

namespace PelriNo.Stock.Win
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.Updating;
    using BS.BatchNumber.Win;
    using BS.SerialNumber.Win;
    using DevExpress.ExpressApp.HtmlPropertyEditor.Win;
    using DevExpress.ExpressApp.Win.SystemModule;
    using DevExpress.Persistent.Base;
    using PelriNo.Base.Win;
    using PelriNo.Stock.Win.BO;
    using PelriNo.Stock.Win.Controllers;
    using PelriNo.Stock.Win.Editors;

    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed class StockWinModule : ModuleBase
    {
        private IContainer components = null;

        public StockWinModule()
        {
            InitializeComponent();
        }

        protected override System.Collections.Generic.IEnumerable<Type> GetRegularTypes()
        {
            // Registers the three property editors so their PropertyEditor attributes make them
            // available by name in the model.
            return new[] { typeof(StockTakeAdjustmentReferenceNoPropertyEditor), typeof(PackingStockPropertyEditor), typeof(PackingQtyStockPropertyEditor) };
        }

        protected override System.Collections.Generic.IEnumerable<Type> GetDeclaredExportedTypes()
        {
            return new[] { typeof(BatchUpdateStockOBForm) };
        }

        protected override System.Collections.Generic.IEnumerable<Type> GetDeclaredControllerTypes()
        {
            // Only these controller types are registered by this module.
            return new[] { typeof(MergeItemController), typeof(MergeItemDetailViewController), typeof(StockShowMoreInfoController), typeof(StockShowReorderSettingController),typeof(UOMDsiplayTextViewController), typeof(WinStockBundleInUsedCheckingViewController),
                typeof(WinItemProfitMarginListViewController),typeof(WinLoadStockViewController),typeof(WinStockAssemblyDisassemblyDetailViewController)};
        }
        
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            // Returns an empty array, so this module makes no schema or data changes on upgrade.
            return new ModuleUpdater[0];
        }

        public override void Setup(ApplicationModulesManager moduleManager)
        {
            base.Setup(moduleManager);
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The modules added here are loaded as dependencies, so the stock, system, HTML editor,
        /// base, serial number and batch number modules are present whenever this module is used.
        /// </summary>
        private void InitializeComponent()
        {
            this.RequiredModuleTypes.Add(typeof(PelriNo.Stock.StockModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.HtmlPropertyEditor.Win.HtmlPropertyEditorWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(PelriNo.Base.Win.PelriNoWinModule));
            this.RequiredModuleTypes.Add(typeof(BS.SerialNumber.Win.SerialNumberWinModule));
            this.RequiredModuleTypes.Add(typeof(BS.BatchNumber.Win.BatchNumberWinModule));
        }
    }
}
#pragma warning restore 1591
