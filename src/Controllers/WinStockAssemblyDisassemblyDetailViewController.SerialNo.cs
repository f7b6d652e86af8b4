namespace PelriNo.Stock.Win.Controllers
{
    using BS.BO.SerialNumber;

    public partial class WinStockAssemblyDisassemblyDetailViewController
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
            View.CurrentObjectChanged += View_CurrentObjectChanged;
        }

        /// <summary>
        /// Shows the current object's serial numbers in SerialNoCol; its button works only while
        /// the object has an item.
        /// </summary>
        private void UpdateSerialNoColValue()
        {
            ISerialNumber serialNumber = View.CurrentObject as ISerialNumber;
            if (serialNoButtonEdit != null && serialNumber != null)
            {
                enableSerialNo = serialNumber.Stock != null;
                serialNoButtonEdit.Enabled = enableSerialNo;
                serialNoButtonEdit.EditValue = serialNumber.SerialNumber;
            }
        }
    }
}
