/*
 * A bindable record of one list mapping: a source list type (TypeName and SourceList) paired with
 * a target domain (Domain and TargetList), optional VBScript names and one value mapping per
 * source value. Every setter stores the value and raises PropertyChanged under the property's own
 * name. When the new value equals the old one, the setter does neither, so assigning the same
 * value again sends no change notice.
 */
using System.Collections.ObjectModel;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Maps a source list type to a target list (domain), with one value mapping per source value.
    /// The VBScript names start empty, as when a saved mapping leaves them out.
    /// </summary>
    public class ListMapping : BasePropertyChanged
    {
        /// <summary>
        /// _typeName and _domain have no initializer, so they read null until they are set.
        /// </summary>
        private string _typeName;
        private string _domain;
        private string _VBScriptName = "";
        private string _VBScriptFunctionName = "";
        /// <summary>
        /// The list objects are kept beside the TypeName and Domain strings. No setter here keeps
        /// the object and its name in step.
        /// </summary>
        private SourceList _sourceList;
        private TargetList _targetList;
        /// <summary>
        /// Created empty, so the property returns a collection until a caller assigns null. Adding
        /// items to it raises the collection's own CollectionChanged event, not a ValueMappingsList
        /// notice.
        /// </summary>
        private ObservableCollection<ListValueMapping> _valueMappingsList = new ObservableCollection<ListValueMapping>();

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing.
                if (value == _typeName)
                {
                    return;
                }

                _typeName = value;
                OnPropertyChanged(nameof(TypeName));
            }
        }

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
                OnPropertyChanged(nameof(Domain));
            }
        }

        public string VBScriptName
        {
            get
            {
                return _VBScriptName;
            }
            set
            {
                if (value == _VBScriptName)
                {
                    return;
                }

                _VBScriptName = value;
                OnPropertyChanged(nameof(VBScriptName));
            }
        }

        public string VBScriptFunctionName
        {
            get
            {
                return _VBScriptFunctionName;
            }
            set
            {
                if (value == _VBScriptFunctionName)
                {
                    return;
                }

                _VBScriptFunctionName = value;
                OnPropertyChanged(nameof(VBScriptFunctionName));
            }
        }

        public SourceList SourceList
        {
            get
            {
                return _sourceList;
            }
            set
            {
                // The list objects are compared with ==, so assigning the same object again raises
                // no notice.
                if (value == _sourceList)
                {
                    return;
                }

                _sourceList = value;
                OnPropertyChanged(nameof(SourceList));
            }
        }

        public TargetList TargetList
        {
            get
            {
                return _targetList;
            }
            set
            {
                if (value == _targetList)
                {
                    return;
                }

                _targetList = value;
                OnPropertyChanged(nameof(TargetList));
            }
        }

        public ObservableCollection<ListValueMapping> ValueMappingsList
        {
            get
            {
                return _valueMappingsList;
            }
            set
            {
                // Replacing the whole collection raises ValueMappingsList, so bindings switch over
                // to the new instance.
                if (value == _valueMappingsList)
                {
                    return;
                }

                _valueMappingsList = value;
                OnPropertyChanged(nameof(ValueMappingsList));
            }
        }
    }
}
