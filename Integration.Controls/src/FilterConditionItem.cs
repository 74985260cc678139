/*
 * Holds the display state of one filter condition (two image paths, the condition text and its
 * type), each setter storing a new value and calling the base OnPropertyChanged with the
 * property's own name.
 */
namespace Integration.Controls
{
    public class FilterConditionItem : NotifyPropertyChangedBase
    {
        private string _imagePath;
        /// <summary>
        /// Reads as FilterConditionType.None until a type is assigned.
        /// </summary>
        private FilterConditionType _filterConditionType = FilterConditionType.None;
        private string _imagePath2;
        private string _condition;

        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                // An equal value returns early, so assigning the same path again raises no
                // notification; string equality compares characters, not references.
                if (_imagePath == value) return;
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        public string ImagePath2
        {
            get { return _imagePath2; }
            set
            {
                if (_imagePath2 == value) return;
                _imagePath2 = value;
                OnPropertyChanged("ImagePath2");
            }
        }

        public string Condition
        {
            get { return _condition; }
            set
            {
                if (_condition == value) return;
                _condition = value;
                OnPropertyChanged("Condition");
            }
        }

        public FilterConditionType FilterConditionType
        {
            get { return _filterConditionType; }
            set
            {
                if (_filterConditionType == value) return;
                _filterConditionType = value;
                OnPropertyChanged("FilterConditionType");
            }
        }
    }
}
