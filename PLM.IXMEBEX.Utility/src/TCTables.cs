/*
 * Holds one bindable row of seven text columns. Each setter returns early when the new value
 * equals the stored one; otherwise it stores the value and raises a change notification through
 * the inherited OnPropertyChanged, passing the property's own name. A listener is therefore told
 * only about real changes, and repeated identical assignments stay silent.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class TCTables : BasePropertyChanged
    {
        private string _typeName;
        private string _valueID;
        private string _orderNo;
        private string _typeCode;
        private string _shortDescr;
        private string _isoCode;
        private string _updatedOn;
        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                // String == compares by value, so assigning an equal copy raises no event. Null to
                // null is also treated as no change.
                if (value == _typeName)
                {
                    return;
                }

                _typeName = value;
                // The event name is a string literal. It must match the property name exactly, or
                // bindings listening for "TypeName" will never refresh after a rename.
                OnPropertyChanged("TypeName");
            }
        }
        public string ValueID
        {
            get
            {
                return _valueID;
            }
            set
            {
                if (value == _valueID)
                {
                    return;
                }

                _valueID = value;
                OnPropertyChanged("ValueID");
            }
        }
        /// <summary>
        /// The order number is kept as text, so this class does no numeric parsing or range check
        /// on it.
        /// </summary>
        public string OrderNo
        {
            get
            {
                return _orderNo;
            }
            set
            {
                if (value == _orderNo)
                {
                    return;
                }

                _orderNo = value;
                OnPropertyChanged("OrderNo");
            }
        }
        public string TypeCode
        {
            get
            {
                return _typeCode;
            }
            set
            {
                if (value == _typeCode)
                {
                    return;
                }

                _typeCode = value;
                OnPropertyChanged("TypeCode");
            }
        }
        public string ShortDescr
        {
            get
            {
                return _shortDescr;
            }
            set
            {
                if (value == _shortDescr)
                {
                    return;
                }

                _shortDescr = value;
                OnPropertyChanged("ShortDescr");
            }
        }
        public string IsoCode
        {
            get
            {
                return _isoCode;
            }
            set
            {
                if (value == _isoCode)
                {
                    return;
                }

                _isoCode = value;
                OnPropertyChanged("IsoCode");
            }
        }
        /// <summary>
        /// The timestamp is held as a plain string. This class neither parses nor checks its
        /// format, and equality is textual, so two spellings of the same moment count as a change.
        /// </summary>
        public string UpdatedOn
        {
            get
            {
                return _updatedOn;
            }
            set
            {
                if (value == _updatedOn)
                {
                    return;
                }

                _updatedOn = value;
                OnPropertyChanged("UpdatedOn");
            }
        }
    }

}
