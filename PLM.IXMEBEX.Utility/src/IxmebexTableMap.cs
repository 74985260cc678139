using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// How an LN table is filled: its preconditions text (Prtx), variables and source tables.
    /// </summary>
    public class IxmebexTableMap : NotifyPropertyChangedBase
    {
        private string _lnTable;
        private string _prtx;
        private string _variables;
        private string _sourceTables;

        /// <summary>
        /// Matches the LN_TABLE column of the map row; the export sorts maps by this value.
        /// </summary>
        public string LnTable
        {
            get
            {
                return _lnTable;
            }
            set
            {
                if (value == _lnTable)
                {
                    return;
                }

                _lnTable = value;
                OnPropertyChanged(nameof(LnTable));
            }
        }

        /// <summary>
        /// Holds the PRTX column text as read, with no parsing.
        /// </summary>
        public string Prtx
        {
            get
            {
                return _prtx;
            }
            set
            {
                // Each setter skips the notification when the new text equals the old one.
                if (value == _prtx)
                {
                    return;
                }

                _prtx = value;
                OnPropertyChanged(nameof(Prtx));
            }
        }

        /// <summary>
        /// Variables and SourceTables hold the VARIABLES and SOURCE_TABLES columns as single
        /// strings; any list inside them is not split here.
        /// </summary>
        public string Variables
        {
            get
            {
                return _variables;
            }
            set
            {
                if (value == _variables)
                {
                    return;
                }

                _variables = value;
                OnPropertyChanged(nameof(Variables));
            }
        }

        public string SourceTables
        {
            get
            {
                return _sourceTables;
            }
            set
            {
                if (value == _sourceTables)
                {
                    return;
                }

                _sourceTables = value;
                OnPropertyChanged(nameof(SourceTables));
            }
        }
    }
}
