using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A query of an LN table's map; Icod tells its part of the body (S select, D do, X other).
    /// </summary>
    public class IxmebexTableMapRule : NotifyPropertyChangedBase
    {
        private string _lnTable;
        private string _icod;
        private string _query;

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
        /// The export sorts the rules of one table by ICOD as a string, so single-letter codes come
        /// in the order D, S, X.
        /// </summary>
        public string Icod
        {
            get
            {
                return _icod;
            }
            set
            {
                if (value == _icod)
                {
                    return;
                }

                _icod = value;
                OnPropertyChanged(nameof(Icod));
            }
        }

        /// <summary>
        /// Holds the whole QUERY column text of one rule.
        /// </summary>
        public string Query
        {
            get
            {
                return _query;
            }
            set
            {
                if (value == _query)
                {
                    return;
                }

                _query = value;
                OnPropertyChanged(nameof(Query));
            }
        }
    }
}
