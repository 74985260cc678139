/*
 * A bindable pair that links a source value (ValueID and ValueDescription) to a target constant
 * (ConstantID and ConstantDescription). Each setter raises PropertyChanged under its own name, and
 * only when the value actually changes.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Maps one source value ID to a target constant. ConstantID starts at -1, the value a cleared
    /// row gets, so an unmapped value differs from constant 0.
    /// </summary>
    public class ListValueMapping : BasePropertyChanged
    {
        /// <summary>
        /// Starts at 0. Unlike ConstantID, it has no marker for an unset value.
        /// </summary>
        private int _valueID;
        /// <summary>
        /// Both descriptions start as "", so a new row shows empty text rather than null.
        /// </summary>
        private string _valueDescription = "";
        private int _constantID = -1;
        private string _constantDescription = "";

        public int ValueID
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
                OnPropertyChanged(nameof(ValueID));
            }
        }

        public string ValueDescription
        {
            get
            {
                return _valueDescription;
            }
            set
            {
                if (value == _valueDescription)
                {
                    return;
                }

                _valueDescription = value;
                OnPropertyChanged(nameof(ValueDescription));
            }
        }

        public int ConstantID
        {
            get
            {
                return _constantID;
            }
            set
            {
                if (value == _constantID)
                {
                    return;
                }

                _constantID = value;
                OnPropertyChanged(nameof(ConstantID));
            }
        }

        public string ConstantDescription
        {
            get
            {
                return _constantDescription;
            }
            set
            {
                if (value == _constantDescription)
                {
                    return;
                }

                _constantDescription = value;
                OnPropertyChanged(nameof(ConstantDescription));
            }
        }
    }
}
