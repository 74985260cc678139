/*
 * Describes one pre-check as six properties: an int Order plus five strings that start as "". Each
 * setter ignores a value equal to the current one. Otherwise it stores the value and calls
 * OnPropertyChanged with the property name, so listeners are told only about real changes to
 * Status, Message or any other property.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A pre-check run by its stored procedure; Status and Message hold what the procedure returned.
    /// </summary>
    public class PreCheck : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Order starts at 0. Assigning 0 to a fresh PreCheck notifies nothing, assigning 3 stores
        /// it and notifies once, and assigning 3 again is skipped.
        /// </summary>
        private int _order;
        private string _name = "";
        private string _details = "";
        private string _status = "";
        private string _message = "";
        private string _storedProcedure = "";

        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                if (value == _order)
                {
                    return;
                }

                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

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

        public string Details
        {
            get
            {
                return _details;
            }
            set
            {
                if (value == _details)
                {
                    return;
                }

                _details = value;
                OnPropertyChanged(nameof(Details));
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                // A second identical write to Status raises nothing. Clearing Status back to ""
                // after it held a value counts as a change and notifies.
                if (value == _status)
                {
                    return;
                }

                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (value == _message)
                {
                    return;
                }

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string StoredProcedure
        {
            get
            {
                return _storedProcedure;
            }
            set
            {
                if (value == _storedProcedure)
                {
                    return;
                }

                _storedProcedure = value;
                OnPropertyChanged(nameof(StoredProcedure));
            }
        }
    }
}
