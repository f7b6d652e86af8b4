/*
 * Adds a "Merge Item" popup action to root list views of IMergable objects. When the popup opens,
 * a MergeItem is built in its own object space for the listed type and shown in an editable detail
 * view. The dialog's accept action is set up at the same time. On accept, the handler checks that
 * the needed items are chosen, calls Merge, and then refreshes the list.
 */
namespace PelriNo.Stock.Win.Controllers
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.Editors;
    using PelriNo.Common;
    using PelriNo.Stock.BO;

    /// <summary>
    /// Represents a <see cref="DevExpress.ExpressApp.ViewController"/> which allows to merge items.
    /// </summary>
    public class MergeItemController : ViewController
    {
        /// <summary>
        /// Created once in the constructor and exposed through MergeAction.
        /// </summary>
        private PopupWindowShowAction _MergeAction;

        /// <summary>
        /// Initializes a new instances of <see cref="MergeItemController"/> class.
        /// </summary>

        public MergeItemController()
        {
            // The action appears only for IMergable object types, and only in list views that are
            // not nested inside another view.
            TargetObjectType = typeof(IMergable);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Root;
            this._MergeAction = new PopupWindowShowAction(this, "MergeItemAction", DevExpress.Persistent.Base.PredefinedCategory.RecordEdit);
            this._MergeAction.Caption = "Merge Item";
            this._MergeAction.ImageName = "Group";

            this._MergeAction.CustomizePopupWindowParams += _MergeAction_CustomizePopupWindowParams;
        }

        private void _MergeAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The MergeItem gets a new object space, separate from the list view's, so edits in
            // the popup stay apart from the list until Merge runs.
            IObjectSpace objectSpace = e.Application.CreateObjectSpace();
            MergeItem mergeItem = new MergeItem(objectSpace, View.ObjectTypeInfo.Type, null);
            DetailView dv = Application.CreateDetailView(objectSpace, mergeItem);
            dv.ViewEditMode = ViewEditMode.Edit;
            e.View = dv;
            e.DialogController.AcceptAction.ConfirmationMessage = "Are you sure you want to merge the items";
            // The accept action is enabled only for target objects where FromItem and ToItem
            // differ, so merging an item into itself is blocked.
            e.DialogController.AcceptAction.TargetObjectsCriteria = "FromItem != ToItem";
            // This handler is attached to the dialog created for this popup and captures that
            // popup's mergeItem.
            e.DialogController.AcceptAction.Execute += (s,evt) =>
            {
                // For StockLocations only ToItem is required; every other type needs both FromItem
                // and ToItem.
                if (View.ObjectTypeInfo.Type == typeof(PelriNo.BO.Stock.StockLocations))
                {
                    if (mergeItem.ToItem==null) throw new UserFriendlyException("Please select item to merge!");
                }
                else
                {
                    if ((mergeItem.ToItem == null)|| (mergeItem.FromItem == null)) throw new UserFriendlyException("Please select item to merge!");
                }
                mergeItem.Merge();
                // Refreshes the list so it shows the merged result.
                View.Refresh();
            };
        }

        /// <summary>
        /// Gets <see cref="DevExpress.ExpressApp.Actions.PopupWindowShowAction"/> for item merging.
        /// </summary>
        public PopupWindowShowAction MergeAction
        {
            get { return this._MergeAction; }
        }
    }
}
