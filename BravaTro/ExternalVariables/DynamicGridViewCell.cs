using System;
using System.Windows.Forms;

namespace BravaTro.ExternalVariables
{
    public class DynamicGridViewCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Return the type of this cell's editing control.
        /// </summary>
        public override Type EditType
        {
            get { return typeof(DynamicGridViewEditingControl); }
        }

        /// <summary>
        /// Customizes the DataGridViewCell.InitializeEditingControl method for DynamicGridViewCell objects.
        /// </summary>
        /// <param name="rowIndex">The zero-based index of the row in which the cell is located.</param>
        /// <param name="initialFormattedValue">The value to be displayed in the editing control after it has been initialized.</param>
        /// <param name="dataGridViewCellStyle">A DataGridViewCellStyle that represents the style of the cell.</param>
        public override void InitializeEditingControl(
          int rowIndex, object initialFormattedValue,
          DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The grid shares one editing control, so the cell copies its own value in and
            // subscribes for edits.
            var editor = (DynamicGridViewEditingControl)DataGridView.EditingControl;
            editor.Value = Value;
            editor.ValueChanged += EditorOnValueChanged;
        }


        public override void DetachEditingControl()
        {
            // Unsubscribing before detach stops a reused editor from writing into this cell once
            // another cell edits.
            var editor = (DynamicGridViewEditingControl)DataGridView.EditingControl;
            editor.ValueChanged -= EditorOnValueChanged;
            // Takes the final editor value so it is kept even if no change event fired.
            Value = editor.Value;
            base.DetachEditingControl();
        }

        private void EditorOnValueChanged(object sender, EventArgs eventArgs)
        {
            var editor = (DynamicGridViewEditingControl)sender;
            // Each editor change updates the cell at once, not only on commit.
            Value = editor.Value;
        }
    }
}
