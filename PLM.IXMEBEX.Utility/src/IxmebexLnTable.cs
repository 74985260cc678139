using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A target (LN) table of the IXMEBEX migration profile.
    /// </summary>
    public class IxmebexLnTable : NotifyPropertyChangedBase
    {
        private string _table;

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
    }
}
