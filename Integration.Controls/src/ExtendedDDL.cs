using System;
using System.Windows.Controls;

namespace Integration.Controls
{
    /// <summary>
    /// Editable drop-down list of the table. SelectedValue is the chosen value as text, or the typed
    /// text when it matches no item; Commit selects the item that the typed text names.
    /// </summary>
    public class ExtendedDDL : ComboBox
    {
        public TextBox ddlTextBox;

        public ExtendedDDL()
        {
            this.IsEditable = true;
            this.IsTextSearchEnabled = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ddlTextBox = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
        }

        public new string SelectedValue
        {
            get
            {
                object value = base.SelectedValue;
                if (value != null)
                {
                    return value.ToString();
                }
                return this.Text;
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        public void Commit()
        {
            string text = this.Text;
            foreach (object item in this.Items)
            {
                if (item != null && string.Compare(item.ToString(), text, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.SelectedItem = item;
                    return;
                }
            }
        }
    }
}
