/*
 * Pairs a type name with a table name as a bindable object. Each setter stores the value and
 * raises a change event named after the property, but only when the value differs.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class TCTablesInfo : BasePropertyChanged
    {
        private string _typeName;
        private string _table;
        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                // Equal strings, or null replacing null, return before notifying, so reassigning
                // the same name raises no event.
                if (value == _typeName)
                {
                    return;
                }

                _typeName = value;
                OnPropertyChanged("TypeName");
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
                OnPropertyChanged("Table");
            }
        }
    }
}
