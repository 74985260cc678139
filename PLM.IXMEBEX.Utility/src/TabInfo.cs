/*
 * A bindable name and description pair for one tab. Each setter stores a changed value and raises
 * the change notification of NotifyPropertyChangedBase, and both fields start as empty strings.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Name and description of one tab, shown on the General tab.
    /// </summary>
    public class TabInfo : NotifyPropertyChangedBase
    {
        private string _name = "";
        private string _description = "";

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // An equal value returns early, so assigning the same name again raises no
                // notification.
                if (value == _name)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (value == _description)
                {
                    return;
                }

                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
    }
}
