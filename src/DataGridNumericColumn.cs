/*
 * Restricts DataGrid text-column editing to input that Convert.ToInt32 accepts, by attaching a
 * PreviewTextInput filter to the editing TextBox whenever a cell is prepared for edit.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System;

namespace StanfordBinet
{
    public class DataGridNumericColumn : DataGridTextColumn
    {
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            var textbox = editingElement as TextBox;
            textbox.PreviewTextInput += OnPreviewTextInput;

            return base.PrepareCellForEdit(editingElement, editingEventArgs);
        }

        /// <summary>
        /// Only e.Text, the newly typed characters, is parsed: '7' passes, but '-' or '.' throws,
        /// so setting Handled drops that keystroke.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Try parse new input.
            try
            {
                // Check for parsed value.
                Convert.ToInt32(e.Text);
            }
            catch
            {
                // Cancel input event.
                e.Handled = true;
            }
        }
    }
}
