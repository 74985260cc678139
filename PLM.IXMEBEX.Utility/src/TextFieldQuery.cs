/*
 * Links a target table and field to an SQL query text under a string ID, as a bindable object.
 * Each setter raises PropertyChanged with its property name only when the value actually changes,
 * so repeated identical assignments stay quiet.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class TextFieldQuery : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The ID has no initializer and starts as null. The table name, field name and query start
        /// as empty strings.
        /// </summary>
        private string _id;
        private string _targetTableName = "";
        private string _targetFieldName = "";
        private string _sqlQuery = "";
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (value == _id)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("ID");
            }
        }

        public string TargetTableName
        {
            get
            {
                return _targetTableName;
            }
            set
            {
                if (value == _targetTableName)
                {
                    return;
                }

                _targetTableName = value;
                OnPropertyChanged("TargetTableName");
            }
        }

        public string TargetFieldName
        {
            get
            {
                return _targetFieldName;
            }
            set
            {
                if (value == _targetFieldName)
                {
                    return;
                }

                _targetFieldName = value;
                OnPropertyChanged("TargetFieldName");
            }
        }

        /// <summary>
        /// The query is stored as given. This class neither parses, validates nor runs it, and the
        /// comparison is exact text, so a change in whitespace alone still raises "SqlQuery".
        /// </summary>
        public string SqlQuery
        {
            get
            {
                return _sqlQuery;
            }
            set
            {
                if (value == _sqlQuery)
                {
                    return;
                }

                _sqlQuery = value;
                OnPropertyChanged("SqlQuery");
            }
        }

    }
}
