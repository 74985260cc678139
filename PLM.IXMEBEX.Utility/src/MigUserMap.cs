/*
 * Holds one user mapping of UserID, Fullname and NewUserID for data binding. Each setter raises
 * PropertyChanged through BasePropertyChanged only when the value really changes.
 */
using System.Data.SqlClient;
using System.Windows;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class MigUserMap : BasePropertyChanged
    {
        private string _userID;
        private string _fullname;
        private string _newUserID;

        public string UserID
        {
            get { return _userID; }
            set
            {
                // String == compares content ordinally, so changing "abc" to "ABC" notifies while
                // assigning an equal string does not.
                if (value == _userID)
                {
                    return;
                }

                _userID = value;
                OnPropertyChanged(nameof(UserID));
            }
        }

        public string Fullname
        {
            get { return _fullname; }
            set
            {
                if (value == _fullname)
                {
                    return;
                }

                _fullname = value;
                OnPropertyChanged(nameof(Fullname));
            }
        }

        public string NewUserID
        {
            get { return _newUserID; }
            set
            {
                if (value == _newUserID)
                {
                    return;
                }

                _newUserID = value;
                OnPropertyChanged(nameof(NewUserID));
            }
        }
    }
} 
