using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A database component (stored procedure, table, SQL function or view) created from a script
    /// file; CPath is the script's path below the SQL components folder (Directory\FileName) and
    /// Status the result of the last creation run.
    /// </summary>
    public class Component : NotifyPropertyChangedBase
    {
        private int _order;
        private string _type = "";
        private string _name = "";
        private string _description = "";
        private bool _ignoreComponent;
        private string _status = "";
        private string _directory = "";
        private string _fileName = "";
        private string _CPath = "";

        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                if (value == _order)
                {
                    return;
                }

                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                if (value == _type)
                {
                    return;
                }

                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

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
                OnPropertyChanged(nameof(Name));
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
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IgnoreComponent
        {
            get
            {
                return _ignoreComponent;
            }
            set
            {
                if (value == _ignoreComponent)
                {
                    return;
                }

                _ignoreComponent = value;
                OnPropertyChanged(nameof(IgnoreComponent));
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
                if (value == _status)
                {
                    return;
                }

                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string Directory
        {
            get
            {
                return _directory;
            }
            set
            {
                if (value == _directory)
                {
                    return;
                }

                _directory = value;
                OnPropertyChanged(nameof(Directory));
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (value == _fileName)
                {
                    return;
                }

                _fileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }

        public string CPath
        {
            get
            {
                return _CPath;
            }
            set
            {
                if (value == _CPath)
                {
                    return;
                }

                _CPath = value;
                OnPropertyChanged(nameof(CPath));
            }
        }
    }
}
