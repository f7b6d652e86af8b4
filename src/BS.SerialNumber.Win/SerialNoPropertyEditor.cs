/*
 * A string property editor registered under the alias SerialNoPropertyEditor that shows its value
 * in a DevExpress ButtonEdit. The false argument means XAF does not pick it as the default editor
 * for strings. It is used only where a property names it, as SerialNoCol does.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;

namespace BS.SerialNumber.Win
{
    [PropertyEditor(typeof(string), "SerialNoPropertyEditor", false)]
    public class SerialNoPropertyEditor : StringPropertyEditor
    {
        public SerialNoPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        /// <summary>
        /// Only the control type is changed here; value binding stays with StringPropertyEditor.
        /// </summary>
        protected override object CreateControlCore()
        {
            return new ButtonEdit();
        }
    }
}
