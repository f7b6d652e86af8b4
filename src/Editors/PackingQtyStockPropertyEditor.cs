/*
 * Provides a numeric editor for decimal properties whose number of decimal places comes from the
 * "PackingQtyDecimalPointInStock" system setting, defaulting to 0. Setup stores the object space,
 * and SetupRepositoryItem reads that setting through the space's XPO session. It then applies the
 * same precision to both the edit mask and the display format. The editor also selects the whole
 * text on entry and shows zero as blank.
 */
#pragma warning disable 1591

namespace PelriNo.Stock.Win.Editors
{
    using System;
    using DevExpress.Data;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.Templates;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.Persistent.Validation;
    using DevExpress.Xpo;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.DXErrorProvider;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using PelriNo.BO;
    using PelriNo.BO.Maint;
    using PelriNo.Base.Win.Editor;
    using PelriNo.Base.Win;
    using PelriNo.Stock.BO;

    [PropertyEditor(typeof(decimal), "PackingQtyStockPropertyEditor", false)]
    public class PackingQtyStockPropertyEditor : DecimalPropertyEditor, IComplexViewItem
    {
        /// <summary>
        /// Set in Setup and used in SetupRepositoryItem; it must be an XPObjectSpace for the
        /// session cast to succeed.
        /// </summary>
        private IObjectSpace _objectSpace;

        public PackingQtyStockPropertyEditor(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
        {
            
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            _objectSpace = objectSpace;

        }


        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            var textEdit = (RepositoryItemTextEdit)item;

            // Stays 0, so values show as whole numbers, when ObjectTypeInfo is null or the setting
            // is missing.
            int decimalPlace = 0;
            if (ObjectTypeInfo != null)
            {
                Session session = ((XPObjectSpace)_objectSpace).Session;

                decimalPlace = SystemData.GetSystemData<int>(session, "PackingQtyDecimalPointInStock", 0);
            }

            textEdit.Enter += (s, e) => ((TextEdit)s).SelectAll();
            textEdit.Mask.MaskType = MaskType.Numeric;
            // With a setting of 2, the mask is "N2" and the display format is "{0:N2}", so 1234.5
            // shows as 1,234.50 under an English culture.
            textEdit.Mask.EditMask = $"N{decimalPlace}";
            textEdit.Mask.UseMaskAsDisplayFormat = true;
            textEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEdit.DisplayFormat.FormatString = $"{{0:N{decimalPlace}}}";

            // A value equal to decimal zero shows as empty text instead of 0.00.
            textEdit.CustomDisplayText += (s, e) => { if (Equals(e.Value, decimal.Zero)) e.DisplayText = string.Empty; };
        }

    }
}
#pragma warning restore 1591
