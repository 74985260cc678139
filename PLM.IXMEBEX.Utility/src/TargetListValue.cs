/*
 * Holds one entry of a target list: a domain, a numeric ID, a name and a description, all
 * bindable. Each setter skips an unchanged value and otherwise stores it and raises
 * PropertyChanged under the property's name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class TargetListValue : BasePropertyChanged
    {
        /// <summary>
        /// Domain has no initializer, so it starts as null, while the name and description start as
        /// empty strings.
        /// </summary>
        private string _domain;
        /// <summary>
        /// A new instance reports -1 until an ID is assigned. Assigning -1 explicitly raises no
        /// event, because it equals the starting value.
        /// </summary>
        private int _constantID = -1;
        /// <summary>
        /// Starting at "" means a freshly created value returns an empty string, not null, for its
        /// name and description.
        /// </summary>
        private string _constantName = "";
        private string _description = "";
        public string Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                if (value == _domain)
                {
                    return;
                }

                _domain = value;
                OnPropertyChanged("Domain");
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
                OnPropertyChanged("ConstantID");
            }
        }
        public string ConstantName
        {
            get
            {
                return _constantName;
            }
            set
            {
                if (value == _constantName)
                {
                    return;
                }

                _constantName = value;
                OnPropertyChanged("ConstantName");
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
                OnPropertyChanged("Description");
            }
        }
    }
}
