/*
 * Holds an Id, an image path and a label for one item, each setter calling the base
 * OnPropertyChanged with the property's name only when the value changes.
 */
namespace Integration.Controls
{
    public class ImageLabelItem : NotifyPropertyChangedBase
    {
        private string _id;
        private string _imagePath;
        private string _label;

        public string Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                if (_imagePath == value) return;
                _imagePath = value;
                OnPropertyChanged("ImagePath");
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                if (_label == value) return;
                _label = value;
                OnPropertyChanged("Label");
            }
        }
    }
}
