/*
 * Binds the example expert to a small editor window: each extern variable found by
 * ExpertIntrospector becomes a row holding its value, and the bottom editor control follows the
 * selected row. The selection handler and the editor's change handler share the loading flag, so
 * only a value set in the editor, not one loaded from the grid, is written to the cell and passed
 * to SetProperty. With arguments, the edits run once the window is shown, the expert's fields are
 * printed before and after, and the window closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BravaTro.ExternalVariables;
using Examples;

namespace ExternEditor
{
    /// <summary>
    /// Lists the example expert's extern variables in a grid of DynamicGridViewCell values and
    /// edits the selected one in a DynamicGridViewEditingControl below it, which writes each edit
    /// back to the expert. Arguments name=value are edited that way, printed, and the window closes.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var expert = new MovingAverageCross();
            var introspector = new ExpertIntrospector(expert);
            // The grid is read-only, so values change only through the editor below it.
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false, ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name" });
            grid.Columns.Add(new DataGridViewColumn(new DynamicGridViewCell()) { Name = "Value", Width = 200 });
            foreach (var variable in introspector.ExternalVariables)
            {
                grid.Rows[grid.Rows.Add(variable.Name)].Cells[1].Value = variable.Value;
            }
            var editor = new DynamicGridViewEditingControl { Dock = DockStyle.Bottom, Height = 28, EditingControlDataGridView = grid };
            // Set while the selection handler copies the cell's value into the editor, so that
            // copy is not written back to the cell and the expert.
            bool loading = false;
            grid.SelectionChanged += (sender, e) =>
            {
                if (grid.CurrentRow == null)
                {
                    return;
                }
                loading = true;
                editor.Value = grid.CurrentRow.Cells[1].Value;
                loading = false;
            };
            editor.ValueChanged += (sender, e) =>
            {
                if (!loading)
                {
                    grid.CurrentRow.Cells[1].Value = editor.Value;
                    introspector.SetProperty((string)grid.CurrentRow.Cells[0].Value, editor.Value);
                }
            };
            var form = new Form { Text = "MovingAverageCross extern variables", Width = 360, Height = 260 };
            form.Controls.Add(grid);
            form.Controls.Add(editor);
            Print(expert);
            if (args.Length > 0)
            {
                // The edits wait for Shown, so the grid, the editor and their handlers are all in
                // place before they run.
                form.Shown += (sender, e) =>
                {
                    foreach (var setting in args)
                    {
                        // Each argument splits at its first '='; an argument without one makes
                        // Substring throw.
                        Edit(grid, editor, setting.Substring(0, setting.IndexOf('=')), setting.Substring(setting.IndexOf('=') + 1));
                    }
                    Print(expert);
                    form.Close();
                };
            }
            Application.Run(form);
        }

        /// <summary>
        /// Selects the variable's row and gives the editor the new value, as a user does.
        /// </summary>
        private static void Edit(DataGridView grid, DynamicGridViewEditingControl editor, string name, string text)
        {
            // First throws when no row has that name.
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == name);
            // When this changes the selection, SelectionChanged loads the row's value into the
            // editor under the loading flag, before the new value is set below.
            grid.CurrentCell = row.Cells[0];
            var current = row.Cells[1].Value;
            // The text is parsed by the type of the current value: a colour by name, a time in the
            // form yyyy.MM.dd HH:mm, and anything else by Convert.ChangeType with the invariant
            // culture, so Lots=0.2 gives the double 0.2.
            editor.Value = (current is Color) ? Color.FromName(text)
                : (current is DateTime) ? DateTime.ParseExact(text, "yyyy.MM.dd HH:mm", CultureInfo.InvariantCulture)
                : Convert.ChangeType(text, current.GetType(), CultureInfo.InvariantCulture);
            Console.WriteLine("edited {0}: {1} -> {2}", name, current, row.Cells[1].Value);
        }

        /// <summary>
        /// The expert's own fields, read without the introspector.
        /// </summary>
        private static void Print(MovingAverageCross expert)
        {
            Console.WriteLine("expert: FastPeriod {0}, SlowPeriod {1}, Lots {2}, AllowShort {3}, TradeComment '{4}', NotBefore {5:yyyy.MM.dd HH:mm}",
                expert.FastPeriod, expert.SlowPeriod, expert.Lots, expert.AllowShort, expert.TradeComment, expert.NotBefore);
        }
    }
}
