/*
 * A bindable topic and text pair for one help line. Each setter stores a changed value and raises
 * the change notification of NotifyPropertyChangedBase, and both fields start as empty strings.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// One line of the text help file: a topic and its text.
    /// </summary>
    public class TextHelpLine : NotifyPropertyChangedBase
    {
        private string _topic = "";
        private string _text = "";

        public string Topic
        {
            get
            {
                return _topic;
            }
            set
            {
                // Equal values return without notifying, so only a real change reaches bound
                // views.
                if (value == _topic)
                {
                    return;
                }

                _topic = value;
                OnPropertyChanged(nameof(Topic));
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (value == _text)
                {
                    return;
                }

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
    }
}
