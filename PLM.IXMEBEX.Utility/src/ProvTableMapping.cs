/*
 * Describes how one target table maps from a source base table. It holds the table names and
 * description, status texts, comments, a collection of field mappings, and references to the
 * TargetTable and SourceTable objects. Every setter returns early on an equal value and otherwise
 * raises PropertyChanged. The Comments setter also notifies for the derived CommentsFlag. The name
 * strings and the object references are separate properties, so setting one never updates the
 * other.
 */
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using Integration.Controls;
using ListView = System.Windows.Controls.ListView;

namespace PLM.IXMEBEX.Utility
{
    public class ProvTableMapping : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Target name and description start as null, while the other text fields start as "" and
        /// show empty until set.
        /// </summary>
        private string _targetTableName;
        private string _targetTableDescription;
        private string _sourceBaseTableName = "";
        private string _migrated = "";
        private string _completed = "";
        private string _complexity = "";
        private string _comments = "";
        private ObservableCollection<ProvFieldMapping> _fieldsMapping = new ObservableCollection<ProvFieldMapping>();
        private TargetTable _targetTable;
        private SourceTable _sourceBaseTable;

        public string TargetTableName
        {
            get { return _targetTableName; }
            set
            {
                if (value == _targetTableName)
                {
                    return;
                }

                _targetTableName = value;
                OnPropertyChanged(nameof(TargetTableName));
            }
        }

        public string TargetTableDescription
        {
            get { return _targetTableDescription; }
            set
            {
                if (value == _targetTableDescription)
                {
                    return;
                }

                _targetTableDescription = value;
                OnPropertyChanged(nameof(TargetTableDescription));
            }
        }

        public string SourceBaseTableName
        {
            get { return _sourceBaseTableName; }
            set
            {
                if (value == _sourceBaseTableName)
                {
                    return;
                }

                _sourceBaseTableName = value;
                OnPropertyChanged(nameof(SourceBaseTableName));
            }
        }

        public string Migrated
        {
            get { return _migrated; }
            set
            {
                if (value == _migrated)
                {
                    return;
                }

                _migrated = value;
                OnPropertyChanged(nameof(Migrated));
            }
        }
        public string Completed
        {
            get { return _completed; }
            set
            {
                if (value == _completed)
                {
                    return;
                }

                _completed = value;
                OnPropertyChanged(nameof(Completed));
            }
        }
        public string Complexity
        {
            get { return _complexity; }
            set
            {
                if (value == _complexity)
                {
                    return;
                }

                _complexity = value;
                OnPropertyChanged(nameof(Complexity));
            }
        }

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (value == _comments)
                {
                    return;
                }

                _comments = value;
                OnPropertyChanged(nameof(Comments));
                // CommentsFlag has no setter and reads _comments directly, so this second
                // notification is the only thing that refreshes a binding to it.
                OnPropertyChanged(nameof(CommentsFlag));
            }
        }

        /// <summary>
        /// Returns "..." when the comments hold any non-whitespace text and "" otherwise: "  "
        /// gives "" and "check keys" gives "...".
        /// </summary>
        public string CommentsFlag
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this._comments))
                {
                    return "";
                }
                else
                {
                    return "...";
                }
            }
        }

        public ObservableCollection<ProvFieldMapping> FieldsMapping
        {
            get
            {
                return _fieldsMapping;
            }
            set
            {
                // The check compares references. Assigning a different collection instance
                // notifies, but adding or removing items raises only the collection's own
                // CollectionChanged event.
                if (value == _fieldsMapping)
                {
                    return;
                }

                _fieldsMapping = value;
                OnPropertyChanged(nameof(FieldsMapping));
            }
        }

        public TargetTable TargetTable
        {
            get
            {
                return _targetTable;
            }
            set
            {
                // Compared by reference. Assigning a TargetTable or SourceBaseTable leaves
                // TargetTableName and SourceBaseTableName as they were.
                if (value == _targetTable)
                {
                    return;
                }

                _targetTable = value;
                OnPropertyChanged(nameof(TargetTable));
            }
        }

        public SourceTable SourceBaseTable
        {
            get
            {
                return _sourceBaseTable;
            }
            set
            {
                if (value == _sourceBaseTable)
                {
                    return;
                }
                _sourceBaseTable = value;
                OnPropertyChanged(nameof(SourceBaseTable));
            }
        }

    }
}
