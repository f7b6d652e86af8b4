/*
 * Keeps the dialog's accept button in step with the MergeItem being edited. Whenever the ToItem
 * editor's value changes, the button is disabled while FromItem equals ToItem and enabled again
 * once they differ. On deactivation the disable reason is removed, so no stale block stays on the
 * accept action.
 */
namespace PelriNo.Stock.Win.Controllers
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.SystemModule;
    using PelriNo.Stock.BO;
    /// <summary> 
    /// Represents a DetailView controller for merging items.
    /// </summary>
    public class MergeItemDetailViewController : ViewController<DetailView>
    {
        #region Fields

        /// <summary>
        /// Message that indicates that the current MergeItem instance has the same values for the FromItem and ToItem properties.
        /// </summary>
        public const string DisableReason = "FromItem equals ToItem";

        #endregion


        /// <summary>
        /// Initializes a new instance of <see cref="MergeItemDetailViewController"/> class.
        /// </summary>
        public MergeItemDetailViewController()
        {
            this.TargetObjectType = typeof(MergeItem);
        }

        #region ViewController Overrides

        #region Event handlers
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Only ToItem edits trigger the check; a change to FromItem alone does not re-evaluate
            // the button.
            PropertyEditor editor = View.FindItem("ToItem") as PropertyEditor;
            if (editor != null)
                editor.ControlValueChanged += (s, evt) =>
                    {
                        MergeItem mergeItem = View.CurrentObject as MergeItem;
                        if (mergeItem != null)
                        {
                            DialogController dc = this.Frame.GetController<DialogController>();
                            if (dc != null)
                            {
                                // With FromItem A and ToItem A, the value is false and Accept is
                                // disabled under this key; choosing B for ToItem sets it true and
                                // clears that block.
                                dc.AcceptAction.Enabled[DisableReason] = mergeItem.FromItem != mergeItem.ToItem;
                            }
                        }
                    };
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            DialogController dc = this.Frame.GetController<DialogController>();
            // Without removing the key, a false entry could keep Accept disabled after this
            // controller is gone.
            if (dc != null) dc.AcceptAction.Enabled.RemoveItem(DisableReason);
        }
        #endregion

        #endregion
    }
}
