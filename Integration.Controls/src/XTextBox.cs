using System.Windows.Controls;

namespace Integration.Controls
{
    /// <summary>
    /// The text box of the table: the editing element of text columns and the filter control of
    /// text headers.
    /// </summary>
    public class XTextBox : TextBox
    {
    }
}
