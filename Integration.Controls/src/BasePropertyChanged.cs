namespace Integration.Controls
{
    /// <summary>
    /// Base of the records shown and saved by the programs: a bindable class that also carries the
    /// record's status, which the saves read to pick the rows to insert, update or delete.
    /// </summary>
    public class BasePropertyChanged : NotifyPropertyChangedBase
    {
        /// <summary>
        /// A record starts unchanged; the comparisons and saves mark it otherwise.
        /// </summary>
        private RecordStatus _recordStatus = RecordStatus.NoChange;
        private bool _isNew;

        public RecordStatus RecordStatus
        {
            get { return _recordStatus; }
            set
            {
                if (_recordStatus == value) return;
                _recordStatus = value;
                OnPropertyChanged("RecordStatus");
            }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                if (_isNew == value) return;
                _isNew = value;
                OnPropertyChanged("IsNew");
            }
        }
    }
}
