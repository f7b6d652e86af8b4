/*
 * Lets the user edit serial numbers from a detail view of an ISerialNumber object through the
 * SerialNoCol button editor. A button click builds a StockInOutSerialNo for the current object in
 * the view's XPO session. It then opens that object in a modal dialog that uses the stock-in or
 * stock-out layout. On accept, the dialog copies the entered serials back into the current object
 * instead of saving. When the object's Stock changes to something that is not a Stocks object, its
 * three serial strings are cleared, and the button's value and state are refreshed through
 * UpdateSerialNoColValue.
 */
namespace PelriNo.Stock.Win.Controllers
{ 
    using System;
    using System.ComponentModel;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.SystemModule;
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using PelriNo.BO.Stock;
    using BS.SerialNumber.Helper;
    using BS.SerialNumber.Win.Helpers;
    using BS.BO.SerialNumber;
    using PelriNo.Common;
    using PelriNo.Sys.Interfaces;
    using DevExpress.ExpressApp.Editors;

    /// <summary>
    /// Represents a <see cref="DevExpress.ExpressApp.ViewController"/> which allows to modify serial numbers.
    /// </summary>
    public partial class WinStockAssemblyDisassemblyDetailViewController : ViewController<DetailView>
    {
        /// <summary>
        /// The SerialNoCol editor, whose button opens a modal dialog for entering stock-in or
        /// stock-out serials.
        /// </summary>
        private ButtonEdit serialNoButtonEdit;
        /// <summary>
        /// Set by the button click and read later by the dialog's Accepting handler, so a click
        /// must happen before an accept can use it.
        /// </summary>
        private StockInOutSerialNo stockInOutSerialNo;
        /// <summary>
        /// False from the constructor, so the serial-number button is created disabled;
        /// UpdateSerialNoColValue then enables it while the current object has an item.
        /// </summary>
        private bool enableSerialNo;
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of <see cref="WinStockAssemblyDisassemblyDetailViewController"/> class.
        /// </summary>
        public WinStockAssemblyDisassemblyDetailViewController()
        {
            InitializeComponent();
            
            TargetObjectType = typeof(ISerialNumber);
            enableSerialNo = false;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            // SerialNoCol may be absent from a layout, or its control may not be a ButtonEdit; in
            // both cases nothing is wired.
            ViewItem item = ((CompositeView)View).FindItem("SerialNoCol");
            if (item != null)
                this.serialNoButtonEdit = item.Control as ButtonEdit;

            if (serialNoButtonEdit != null)
            {
                // This handler is attached on each OnViewControlsCreated call for the control
                // found at that time.
                serialNoButtonEdit.ButtonClick += SerialNoButtonEdit_ButtonClick;
                serialNoButtonEdit.Enabled = enableSerialNo;
                UpdateSerialNoColValue();
            }

        }

        #region Event Handlers
        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            UpdateSerialNoColValue();
        }

        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            // A Stock change to a value that is not Stocks (for example null) makes the entered
            // serials invalid.
            if (e.PropertyName == "Stock" && !(e.NewValue is Stocks))
            {
                if (View.CurrentObject != null && View.CurrentObject is ISerialNumber)
                {
                    ((ISerialNumber)View.CurrentObject).SerialNumber 
                        = ((ISerialNumber)View.CurrentObject).SerialNumberRef1 = ((ISerialNumber)View.CurrentObject).SerialNumberRef2 = "";
                }
            }
            // Runs for every object change, not only Stock changes, so the button state follows
            // the current object.
            UpdateSerialNoColValue();
        }
        #endregion

        #region ViewController overrides

        private void SerialNoButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The cast requires the view to use an XPO object space, because the helper needs its
            // Session.
            var os = (XPObjectSpace)View.ObjectSpace;
            stockInOutSerialNo = SerialNumberHelpers.InitStockInOutSerialNo(View.CurrentObject, os.Session);
            // The generic detail view is replaced by the named stock-in or stock-out layout when
            // the current object implements one of those interfaces; otherwise it is used as is.
            var dv = Application.CreateDetailView(os, stockInOutSerialNo, false);
            if (View.CurrentObject is ISerialNumberStockIn)
            {
                dv = Application.CreateDetailView(os, "StockInOutSerialNo_DetailView_StockIn", false, stockInOutSerialNo);
            }
            else if (View.CurrentObject is ISerialNumberStockOut)
            {
                dv = Application.CreateDetailView(os, "StockInOutSerialNo_DetailView_StockOut", false, stockInOutSerialNo);
            }

            var svp = new ShowViewParameters(dv) { TargetWindow = TargetWindow.NewModalWindow };
            var dc = Application.CreateController<DialogController>();
            // The dialog does not commit. Accepting hands the serials to the current object, and
            // they are saved with it.
            dc.SaveOnAccept = false;
            dc.WindowTemplateChanged += new EventHandler(dc_WindowTemplateChanged);
            dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(DialogController_Accepting);
            // DialogOK gets F10 as its shortcut, and its tooltip says so.
            dc.Actions["DialogOK"].ActionMeaning = DevExpress.ExpressApp.Actions.ActionMeaning.Unknown;
            dc.Actions["DialogOK"].Shortcut = "F10";
            dc.Actions["DialogOK"].ToolTip = "Shortcut Key : F10";
            svp.Controllers.Add(dc);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, null));
        }

        private void dc_WindowTemplateChanged(object sender, EventArgs e)
        {
            DialogController dc = (DialogController)sender;
            // Resizes the dialog to 700 by 600 only when the application implements
            // ISysaVelApplication.
            if ((Application as ISysaVelApplication) != null) (Application as ISysaVelApplication).Resize(dc.Window.Template, 700, 600, true);
        }

        private void DialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            SerialNumberWinHelpers.SetStockInOutSerialNo(View.CurrentObject, this.stockInOutSerialNo);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
            View.CurrentObjectChanged -= View_CurrentObjectChanged;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }


}
