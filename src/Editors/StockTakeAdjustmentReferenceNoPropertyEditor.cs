/*
 * Shows a string property as a button editor with a combo-style button. For a StockTakeAdjustment,
 * the button opens a modal dialog on a new ReferenceStockTake built from that adjustment. The
 * dialog does not save on accept; its Accepting handler calls DoCopy on the dialog's object and
 * refreshes the owning view. Setup supplies the object space and application that the click
 * handler uses.
 */
#pragma warning disable 1591

namespace PelriNo.Stock.Win.Editors
{
    using System;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.SystemModule;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.ExpressApp.Win.EditorsAdapters;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using PelriNo.BO.Stock;
    using PelriNo.Stock.BO;
    using PelriNo.Sys.Interfaces;

    #region PropertyEditor

    [PropertyEditor(typeof(string), "StockTakeAdjustmentReferenceNoPropertyEditor", false)]
    public class StockTakeAdjustmentReferenceNoPropertyEditor : StringPropertyEditor, IComplexViewItem
    {
        #region Fields

        /// <summary>
        /// The dialog's detail view is created in this object space, so DoCopy's changes land in
        /// the same space as the adjustment.
        /// </summary>
        private IObjectSpace _ObjectSpace;
        private XafApplication _Application;

        #endregion

        public StockTakeAdjustmentReferenceNoPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        #region Interface Methods

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this._ObjectSpace = objectSpace;
            _Application = application;
        }

        protected override object CreateControlCore()
        {
            ButtonEdit control = new ButtonEdit();
            // Repurposes the editor's first default button as a combo-style dropdown that opens
            // the reference dialog instead of a list.
            control.Properties.Buttons[0].Kind = ButtonPredefines.Combo;
            control.Properties.Buttons[0].Click += Button_Click;

            return control;
        }

        #endregion

        #region Event Handlers

        private void Button_Click(object sender, EventArgs e)
        {
            // Clicks on any other object type do nothing.
            if (this.CurrentObject is StockTakeAdjustment)
            {
                StockTakeAdjustment stockTakeAdjustment = View.CurrentObject as StockTakeAdjustment;
                ReferenceStockTake referenceStockTake = new ReferenceStockTake(stockTakeAdjustment);

                ShowViewParameters svp = new ShowViewParameters();
                DetailView createdView = _Application.CreateDetailView(this._ObjectSpace, referenceStockTake, false);
                svp.CreatedView = createdView;
                svp.TargetWindow = TargetWindow.NewModalWindow;
                DialogController dc = _Application.CreateController<DialogController>();
                // Accepting does not commit; the copied data is left for the adjustment's own
                // save.
                dc.SaveOnAccept = false;
                dc.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(this.DialogController_Accepting);
                dc.WindowTemplateChanged += new EventHandler(this.dialogController_WindowTemplateChanged);
                svp.Controllers.Add(dc);
                // The dialog is shown with no source frame or view.
                _Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
            }
        }

        private void dialogController_WindowTemplateChanged(object sender, EventArgs e)
        {
            // The dialog is resized to 800 by 400 only when the application implements
            // ISysaVelApplication; otherwise the default size stays.
            if (this._Application is ISysaVelApplication)
            {
                DialogController dc = (DialogController)sender;
                ((ISysaVelApplication)this._Application).Resize(dc.Window.Template, 800, 400, true);
            }

        }

        private void DialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            ReferenceStockTake t = e.AcceptActionArgs.CurrentObject as ReferenceStockTake;
            t.DoCopy();
            base.View.Refresh();
        }

        #endregion
    }

    #endregion
}

#pragma warning restore 1591
