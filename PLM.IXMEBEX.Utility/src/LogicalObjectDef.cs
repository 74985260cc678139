/*
 * A bindable record of one logical object or link definition: its kind, its Table, its ObjTitle
 * and LinkTitle, a label and a description. Each setter raises PropertyChanged under the
 * property's own name, and only when the stored value actually changes.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A logical object or link definition as exported from OBJECT_DEF and LINK_DEF; Type is
    /// "Object" or "Link", and LinkTitle is empty for an object.
    /// </summary>
    public class LogicalObjectDef : BasePropertyChanged
    {
        /// <summary>
        /// All fields start null. LoadLogicalDefs sets each one through AttributeText, so a loaded
        /// definition never holds null, and an object's LinkTitle reads as "".
        /// </summary>
        private string _type;
        private string _table;
        private string _objTitle;
        private string _linkTitle;
        private string _labelName;
        private string _description;

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Type is compared by value, so setting "Object" twice in a row raises only one
                // notice.
                if (value == _type)
                {
                    return;
                }

                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public string Table
        {
            get
            {
                return _table;
            }
            set
            {
                if (value == _table)
                {
                    return;
                }

                _table = value;
                OnPropertyChanged(nameof(Table));
            }
        }

        public string ObjTitle
        {
            get
            {
                return _objTitle;
            }
            set
            {
                if (value == _objTitle)
                {
                    return;
                }

                _objTitle = value;
                OnPropertyChanged(nameof(ObjTitle));
            }
        }

        public string LinkTitle
        {
            get
            {
                return _linkTitle;
            }
            set
            {
                if (value == _linkTitle)
                {
                    return;
                }

                _linkTitle = value;
                OnPropertyChanged(nameof(LinkTitle));
            }
        }

        public string LabelName
        {
            get
            {
                return _labelName;
            }
            set
            {
                if (value == _labelName)
                {
                    return;
                }

                _labelName = value;
                OnPropertyChanged(nameof(LabelName));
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
