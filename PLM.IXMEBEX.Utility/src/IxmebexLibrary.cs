using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A function library of the migration profile with the text of its functions.
    /// </summary>
    public class IxmebexLibrary : NotifyPropertyChangedBase
    {
        private string _name;
        private string _functions;

        /// <summary>
        /// Filled from the LIBRARY column; the export sorts libraries by this name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The whole FUNCTIONS column text of one library is kept as one string and is not split
        /// into functions here.
        /// </summary>
        public string Functions
        {
            get
            {
                return _functions;
            }
            set
            {
                if (value == _functions)
                {
                    return;
                }

                _functions = value;
                OnPropertyChanged(nameof(Functions));
            }
        }
    }
}
