/*
 * Pairs a target field with a source base field. The target is given both as a TargetField object
 * and as table, field and description strings. The source is given both as a SourceField object
 * and as table and field name strings. No setter derives one form from the other, so a caller
 * changing TargetField also updates TargetTableName and TargetFieldName itself. Each setter skips
 * an equal value and otherwise stores it and calls OnPropertyChanged with the property name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Maps one target field of a table mapping to a field of the source base table.
    /// </summary>
    public class ProvFieldMapping : NotifyPropertyChangedBase
    {
        /// <summary>
        /// TargetField and SourceBaseField start as null, and so do the three target strings, which
        /// have no initializer. The two source name strings start as "". Setting a target string to
        /// null on a fresh instance is therefore skipped, but setting a source name to null is a
        /// change.
        /// </summary>
        private TargetField _targetField;
        private string _targetTableName;
        private string _targetFieldName;
        private string _targetFieldDescription;
        private string _sourceBaseTableName = "";
        private string _sourceBaseFieldName = "";
        private SourceField _sourceBaseField;

        public TargetField TargetField
        {
            get
            {
                return _targetField;
            }
            set
            {
                // For this object property, == follows TargetField's own definition of ==. If the
                // type does not overload it, that is reference identity, so a different instance
                // holding the same data still counts as a change and notifies.
                if (value == _targetField)
                {
                    return;
                }

                _targetField = value;
                OnPropertyChanged(nameof(TargetField));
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
                OnPropertyChanged(nameof(TargetTableName));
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
                OnPropertyChanged(nameof(TargetFieldName));
            }
        }

        public string TargetFieldDescription
        {
            get
            {
                return _targetFieldDescription;
            }
            set
            {
                if (value == _targetFieldDescription)
                {
                    return;
                }

                _targetFieldDescription = value;
                OnPropertyChanged(nameof(TargetFieldDescription));
            }
        }

        public string SourceBaseTableName
        {
            get
            {
                return _sourceBaseTableName;
            }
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

        public string SourceBaseFieldName
        {
            get
            {
                return _sourceBaseFieldName;
            }
            set
            {
                if (value == _sourceBaseFieldName)
                {
                    return;
                }

                _sourceBaseFieldName = value;
                OnPropertyChanged(nameof(SourceBaseFieldName));
            }
        }

        public SourceField SourceBaseField
        {
            get
            {
                return _sourceBaseField;
            }
            set
            {
                if (value == _sourceBaseField)
                {
                    return;
                }

                _sourceBaseField = value;
                OnPropertyChanged(nameof(SourceBaseField));
            }
        }
    }
}
