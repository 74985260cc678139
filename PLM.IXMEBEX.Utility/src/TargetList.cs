/*
 * Describes one target list: its domain, description and comments, its values, and five comparison
 * counters. Each setter stores a new value and raises PropertyChanged only when the value differs.
 * A counter's setter also raises the event for its matching UIFlag_ property, because that
 * read-only text is computed from the counter and would otherwise show a stale value.
 */
using System.Collections.ObjectModel;

using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class TargetList : BasePropertyChanged
    {
        private string _domain;
        private string _description;
        private string _comments;
        private int _matching;
        private int _mismatch;
        private int _duplicates;
        private int _newlyAdded;
        private int _missing;
        /// <summary>
        /// The collection is created up front, so Values is not null unless a caller assigns null.
        /// Adding or removing items raises the collection's own events, not a Values property
        /// change.
        /// </summary>
        private ObservableCollection<TargetListValue> _values = new ObservableCollection<TargetListValue>();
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
        public ObservableCollection<TargetListValue> Values
        {
            get
            {
                return _values;
            }
            // The check compares references. Passing a new collection that holds the same items
            // still counts as a change and raises "Values".
            set
            {
                if (value == _values)
                {
                    return;
                }

                _values = value;
                OnPropertyChanged("Values");
            }
        }

        /// <summary>
        /// Counters of matching, mismatched, duplicate, newly added and missing entries for this
        /// list. Only the setters and the UIFlag_ getters use them in this class.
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
                // UIFlag_Matching has no setter of its own, so this second notification is its
                // only way to tell bindings that its text changed.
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
        /// Gives the counter as text for display, with blanks for nothing to show. For example,
        /// Matching 3 gives "3", while 0 or -2 gives "". This lets a view leave the cell empty
        /// instead of showing a zero.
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
                // Zero and negative counts both give an empty string, so a display cannot tell
                // them apart.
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
                if (_missing <= 0) return "";

                return _missing.ToString();
            }
        }
    }
}
