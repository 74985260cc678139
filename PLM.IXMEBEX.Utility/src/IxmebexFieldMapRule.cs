using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// The rule that fills one field of an LN table.
    /// </summary>
    public class IxmebexFieldMapRule : NotifyPropertyChangedBase
    {
        private string _lnTable;
        private string _lnField;
        private string _rule;

        /// <summary>
        /// The setters in this class use string equality, so assigning a value with the same text
        /// raises no PropertyChanged, and null to null is also a no-op.
        /// </summary>
        public string LnTable
        {
            get
            {
                return _lnTable;
            }
            set
            {
                // A change in letter case alone is a different value here and does notify.
                if (value == _lnTable)
                {
                    return;
                }

                _lnTable = value;
                OnPropertyChanged(nameof(LnTable));
            }
        }

        public string LnField
        {
            get
            {
                return _lnField;
            }
            set
            {
                if (value == _lnField)
                {
                    return;
                }

                _lnField = value;
                OnPropertyChanged(nameof(LnField));
            }
        }

        /// <summary>
        /// Holds the whole RULE column text of one IXMEBEX_FIELD_MAP_RULE row as
        /// IxmebexTablesManager reads it.
        /// </summary>
        public string Rule
        {
            get
            {
                return _rule;
            }
            set
            {
                if (value == _rule)
                {
                    return;
                }

                _rule = value;
                OnPropertyChanged(nameof(Rule));
            }
        }
    }
}
