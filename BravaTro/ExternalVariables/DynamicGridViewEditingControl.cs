/*
 * Hosts six stacked editors inside one DataGridView cell editing control and shows only the one
 * that matches the runtime type of the value being edited. Assigning Value records the value's
 * type, which switches the visible editor through ValueType and ActivateEditor, and then loads the
 * value into that editor. Reading Value goes back through the same TypeCode switch. Each editor's
 * change event goes through OnValueChanged, which marks the grid's current cell dirty, so
 * EditingControlDataGridView must be set before any editor changes. Color values are held in
 * ColorValue rather than in a child control and are changed only through a ColorDialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace BravaTro.ExternalVariables
{
    /// <summary>
    /// Standard DataGridViewCell editing controll which can edit different
    /// value types such as bool, int, double, string, DateTime and Color.
    /// </summary>
    public partial class DynamicGridViewEditingControl : UserControl, IDataGridViewEditingControl
    {
        /// <summary>
        /// Backing field for ValueType; it is null until the constructor assigns string.
        /// </summary>
        Type _valueType = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicGridViewEditingControl()
        {
            // Must run first so the editor fields exist before the Editors array is built from
            // them.
            InitializeComponent();

            Editors = new Control[] { textBox, dateTimePicker, checkBox, intNumericUpDown, doubleNumericUpDown, colorSelectButton };

            // Must follow the Editors assignment, because the ValueType setter calls
            // ActivateEditor, which iterates Editors; the text box starts out visible.
            ValueType = typeof(string);

            // Widens the default NumericUpDown range of 0 to 100, which would otherwise reject
            // values such as -5 or 1000 when Value is assigned.
            intNumericUpDown.Maximum = int.MaxValue;
            intNumericUpDown.Minimum = int.MinValue;
            doubleNumericUpDown.Maximum = decimal.MaxValue;
            doubleNumericUpDown.Minimum = decimal.MinValue;
        }

        /// <summary>
        /// Value of different type which should be edited with this edit control. 
        /// </summary>
        Type ValueType
        {
            get { return _valueType; }
            // Changes only which editor is visible; the editor's contents are left as they were.
            set
            {
                _valueType = value;
                ActivateEditor(GetEditorByValueType(value));
            }
        }

        /// <summary>
        /// List of all editors used by this control.
        /// </summary>
        Control[] Editors
        {
            get;
            set;
        }

        /// <summary>
        /// Value of Color type which is currently edited in this edit control.
        /// </summary>
        Color ColorValue
        {
            // Defaults to Color.Empty until a Color is assigned through Value or picked in the
            // dialog.
            get;
            set;
        }

        /// <summary>
        /// Returns Windows Forms built-in control which is used to edit value of corresponding type.
        /// </summary>
        /// <param name="valueType">Value type.</param>
        /// <returns>Edit control.</returns>
        Control GetEditorByValueType(Type valueType)
        {
            // Any type without a specific TypeCode, such as the Color struct, maps to
            // TypeCode.Object and gets the color button; types like long (Int64) or float (Single)
            // fall to the default case and throw.
            TypeCode valueTypeCode = Type.GetTypeCode(valueType);
            switch (valueTypeCode)
            {
                case TypeCode.String:
                    return textBox;
                case TypeCode.DateTime:
                    return dateTimePicker;
                case TypeCode.Boolean:
                    return checkBox;
                case TypeCode.Int32:
                    return intNumericUpDown;
                case TypeCode.Double:
                    return doubleNumericUpDown;
                case TypeCode.Object:
                    return colorSelectButton;
                default:
                    throw new Exception("The type is not supported.");
            }
        }

        /// <summary>
        /// Hides all edit controls except the one which is used to edit value of
        /// corresponding type.
        /// </summary>
        /// <param name="editor">Editor control which to show.</param>
        void ActivateEditor(Control editor)
        {
            // All editors are docked Fill at the same spot, so hiding every one before showing the
            // chosen one leaves exactly one visible.
            foreach (Control c in Editors)
                c.Visible = false;
            editor.Visible = true;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {

        }

        public System.Windows.Forms.DataGridView EditingControlDataGridView
        {
            get;
            set;
        }

        public object EditingControlFormattedValue
        {
            get
            {
                // The formatted value is the string form of Value, so a bool true gives "True";
                // the setter below discards what the grid passes in.
                return Value.ToString();
            }
            set
            {
                
            }
        }

        public int EditingControlRowIndex
        {
            get;
            set;
        }

        public bool EditingControlValueChanged
        {
            get;
            set;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Claims a key only when the grid itself does not want it.
            return dataGridViewWantsInputKey == false;
        }

        public Cursor EditingPanelCursor
        {
            // Takes the cursor from whichever editor matches the current ValueType.
            get { return GetEditorByValueType(ValueType).Cursor; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        protected virtual void OnValueChanged()
        {
            // Sets the flag, tells the grid the cell is dirty so it will commit, and then raises
            // ValueChanged for any subscribers.
            EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        #region Events

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void intNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void doubleNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void colorSelectButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current color; only OK updates ColorValue and reports a
            // change, and the dialog is disposed on either outcome.
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = ColorValue;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                ColorValue = colorDialog.Color;
                OnValueChanged();
            }
            colorDialog.Dispose();
        }

        public event EventHandler ValueChanged;

        #endregion

        public object Value
        {
            get
            {
                TypeCode typeCode = Type.GetTypeCode(ValueType);
                switch (typeCode)
                {
                    case TypeCode.String:
                        return textBox.Text;
                    case TypeCode.DateTime:
                        return dateTimePicker.Value;
                    case TypeCode.Boolean:
                        return checkBox.Checked;
                    case TypeCode.Int32:
                        // NumericUpDown holds a decimal, so the int and double cases convert back
                        // to the original type; for example, 42m becomes 42.
                        return (int)intNumericUpDown.Value;
                    case TypeCode.Double:
                        return Decimal.ToDouble(doubleNumericUpDown.Value);
                    case TypeCode.Object:
                        return ColorValue;
                    default:
                        throw new Exception("The type is not supported.");
                }
            }
            set
            {
                // A null has no runtime type, so no editor could be chosen for it.
                if (value == null)
                    throw new Exception("null value is not supported");

                // Switches the editor before loading the value. Loading a changed value can raise
                // the editor's change event and reach OnValueChanged, so the grid must already be
                // attached.
                ValueType = value.GetType();
                TypeCode typeCode = Type.GetTypeCode(ValueType);
                switch (typeCode)
                {
                    case TypeCode.String:
                        textBox.Text = (string)value;
                        break;
                    case TypeCode.DateTime:
                        dateTimePicker.Value = (DateTime)value;
                        break;
                    case TypeCode.Boolean:
                        checkBox.Checked = (bool)value;
                        break;
                    case TypeCode.Int32:
                        intNumericUpDown.Value = (int)value;
                        break;
                    case TypeCode.Double:
                        // Convert.ToDecimal throws OverflowException for NaN, infinities or
                        // doubles beyond the decimal range; 1.5 becomes 1.5m.
                        doubleNumericUpDown.Value = Convert.ToDecimal((double)value);
                        break;
                    case TypeCode.Object:
                        // Unboxing to Color, so only Color values succeed in this branch, even
                        // though every TypeCode.Object type reaches it.
                        ColorValue = (Color)value;
                        break;
                    default:
                        throw new Exception("The type is not supported.");
                }
            }
        }
    }
}
