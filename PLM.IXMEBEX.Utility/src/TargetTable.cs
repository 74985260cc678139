/*
 * Describes one target table: its name, description and comments, its fields collection, and five
 * comparison counters. Every setter ignores an unchanged value and otherwise stores it and raises
 * a change event. Each counter setter also announces the matching UIFlag_ property, whose getter
 * turns that counter into display text.
 */
using Integration.Controls;

using System.Collections.ObjectModel;

namespace PLM.IXMEBEX.Utility
{
    public class TargetTable : BasePropertyChanged
    {
        private string _name;
        private string _description;
        private string _comments;
        private int _matching;
        private int _mismatch;
        private int _duplicates;
        private int _newlyAdded;
        private int _missing;
        /// <summary>
        /// Created eagerly, so reading Fields on a new table gives an empty collection rather than
        /// null. Item changes are reported by the collection itself.
        /// </summary>
        private ObservableCollection<TargetField> _fields = new ObservableCollection<TargetField>();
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
                OnPropertyChanged("Name");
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
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                if (value == _comments)
                {
                    return;
                }

                _comments = value;
                OnPropertyChanged("Comments");
            }
        }
        public ObservableCollection<TargetField> Fields
        {
            get
            {
                return _fields;
            }
            // Replacing the collection is detected by reference. Listeners bound to the old
            // instance see nothing further from it after the swap.
            set
            {
                if (value == _fields)
                {
                    return;
                }

                _fields = value;
                OnPropertyChanged("Fields");
            }
        }

        /// <summary>
        /// The counters start at 0, so every UIFlag_ getter returns an empty string until a
        /// positive count is set.
        /// </summary>
        public int Matching
        {
            get
            {
                return _matching;
            }
            set
            {
                if (value == _matching)
                {
                    return;
                }

                _matching = value;
                OnPropertyChanged("Matching");
                // The counter setter must raise this as well, because UIFlag_Matching is derived
                // from _matching and has no setter that could notify on its own.
                OnPropertyChanged("UIFlag_Matching");
            }
        }
        public int Mismatch
        {
            get
            {
                return _mismatch;
            }
            set
            {
                if (value == _mismatch)
                {
                    return;
                }

                _mismatch = value;
                OnPropertyChanged("Mismatch");
                OnPropertyChanged("UIFlag_Mismatch");
            }
        }
        public int Duplicates
        {
            get
            {
                return _duplicates;
            }
            set
            {
                if (value == _duplicates)
                {
                    return;
                }

                _duplicates = value;
                OnPropertyChanged("Duplicates");
                OnPropertyChanged("UIFlag_Duplicates");
            }
        }
        public int NewlyAdded
        {
            get
            {
                return _newlyAdded;
            }
            set
            {
                if (value == _newlyAdded)
                {
                    return;
                }

                _newlyAdded = value;
                OnPropertyChanged("NewlyAdded");
                OnPropertyChanged("UIFlag_NewlyAdded");
            }
        }
        public int Missing
        {
            get
            {
                return _missing;
            }
            set
            {
                if (value == _missing)
                {
                    return;
                }

                _missing = value;
                OnPropertyChanged("Missing");
                OnPropertyChanged("UIFlag_Missing");
            }
        }

        /// <summary>
        /// A count above zero becomes its decimal text, for example 7 gives "7". Zero or any
        /// negative count gives "", so a display shows a blank cell.
        /// </summary>
        public string UIFlag_Matching
        {
            get
            {
                if (_matching <= 0) return "";

                return _matching.ToString();
            }
        }

        public string UIFlag_Mismatch
        {
            get
            {
                if (_mismatch <= 0) return "";

                return _mismatch.ToString();
            }
        }

        public string UIFlag_Duplicates
        {
            get
            {
                if (_duplicates <= 0) return "";

                return _duplicates.ToString();
            }
        }

        public string UIFlag_NewlyAdded
        {
            get
            {
                if (_newlyAdded <= 0) return "";

                return _newlyAdded.ToString();
            }
        }

        public string UIFlag_Missing
        {
            get
            {
                // The same rule applies to the missing count: 1 gives "1", while 0 gives "".
                if (_missing <= 0) return "";

                return _missing.ToString();
            }
        }
    }
}
