/*
 * Holds one to-do entry as bindable topic, status and comments strings. Unlike the target types,
 * it derives from NotifyPropertyChangedBase. Each setter stores a changed value and calls
 * OnPropertyChanged with the property's name, and returns early when the value is unchanged.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{

    public class TaskToDo : NotifyPropertyChangedBase
    {
        /// <summary>
        /// All three fields start as "", so a new entry never returns null until a caller assigns
        /// null.
        /// </summary>
        private string _topic = "";
        private string _status = "";
        private string _comments = "";
        public string Topic
        {
            get
            {
                return _topic;
            }
            set
            {
                if (value == _topic)
                {
                    return;
                }

                _topic = value;
                OnPropertyChanged("Topic");
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Status is free text. Any string is accepted, and only a value different from the
                // current one triggers a notification.
                if (value == _status)
                {
                    return;
                }

                _status = value;
                OnPropertyChanged("Status");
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
    }

}
