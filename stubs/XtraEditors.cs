// Stand-in for the WinForms editors library (text and button edits, repository items, masks and
// formats): not the library. The edits are real WinForms text boxes showing their display text.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        Numeric
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }

        public string FormatString { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric
    }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }

        public string EditMask { get; set; }

        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo
    }

    public class EditorButton
    {
        public event EventHandler Click;

        public ButtonPredefines Kind { get; set; }

        internal void PerformClick(object sender)
        {
            Click?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public object Value { get; internal set; }

        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem
    {
        public event EventHandler Enter;

        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;

        public bool ReadOnly { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        // The display format's text, then whatever CustomDisplayText makes of it.
        public string GetDisplayText(object editValue)
        {
            CustomDisplayTextEventArgs args = new CustomDisplayTextEventArgs { Value = editValue, DisplayText = Format(editValue) };
            CustomDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        protected virtual string Format(object editValue)
        {
            // The format string goes through string.Format, so only the composite {0:...} form
            // formats the value, and FormatType is never read. The DevExpress editors also accept
            // a bare specifier such as n2.
            return string.IsNullOrEmpty(DisplayFormat.FormatString) ? Convert.ToString(editValue) : string.Format(DisplayFormat.FormatString, editValue);
        }

        internal void OnEnter(object editor)
        {
            Enter?.Invoke(editor, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();

        protected override string Format(object editValue)
        {
            return Mask.UseMaskAsDisplayFormat && editValue is IFormattable ? ((IFormattable)editValue).ToString(Mask.EditMask, null) : base.Format(editValue);
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton> { new EditorButton() };
    }
}

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit _Properties;
        private object _EditValue;

        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        protected TextEdit(RepositoryItemTextEdit properties)
        {
            _Properties = properties;
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemTextEdit Properties
        {
            get { return _Properties; }
        }

        /// <summary>
        /// Only setting EditValue changes the value and raises EditValueChanged. Text a user types
        /// into the box never reaches EditValue, unlike the DevExpress TextEdit, which turns edited
        /// text into its edit value.
        /// </summary>
        public object EditValue
        {
            get { return _EditValue; }
            set
            {
                _EditValue = value;
                Text = Properties.GetDisplayText(value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Properties.OnEnter(this);
        }
    }

    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : base(new RepositoryItemButtonEdit())
        {
        }

        public event EventHandler<ButtonPressedEventArgs> ButtonClick;

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        // A user's press of one of the buttons; a disabled edit takes none.
        public void PerformClick(EditorButton button)
        {
            if (Enabled)
            {
                button.PerformClick(this);
                ButtonClick?.Invoke(this, new ButtonPressedEventArgs());
            }
        }
    }
}
