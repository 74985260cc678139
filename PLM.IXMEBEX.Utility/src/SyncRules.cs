/*
 * Holds one SYNC_RULES row as nine string properties that a bound view can follow. Each setter
 * stores its value and raises the change notification of BasePropertyChanged, and skips both when
 * the value is unchanged.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// One row of SYNC_RULES.
    /// </summary>
    public class SyncRules : BasePropertyChanged
    {
        /// <summary>
        /// Every field starts as an empty string, so a new row reads "" rather than null for any
        /// column that is never assigned.
        /// </summary>
        private string _ZZ_ID = "";
        private string _SITE_KEY = "";
        private string _COND_NO = "";
        private string _COND_RELATION = "";
        private string _COND_OBJECT = "";
        private string _COND_ATTR = "";
        private string _CONDITION = "";
        private string _COND_VALUE = "";
        private string _UPDATED_ON = "";

        public string ZZ_ID
        {
            get
            {
                return _ZZ_ID;
            }
            set
            {
                // The equality check is an ordinal string comparison, so a value that differs only
                // in case counts as a change. Setting null on a field that holds "" also raises
                // the notification.
                if (value == _ZZ_ID)
                {
                    return;
                }

                // The field is set before the notification, so a handler that reads ZZ_ID sees the
                // new value; the other setters keep the same order.
                _ZZ_ID = value;
                // nameof ties the notified name to the property, so a rename keeps the
                // notification in step.
                OnPropertyChanged(nameof(ZZ_ID));
            }
        }

        public string SITE_KEY
        {
            get
            {
                return _SITE_KEY;
            }
            set
            {
                if (value == _SITE_KEY)
                {
                    return;
                }

                _SITE_KEY = value;
                OnPropertyChanged(nameof(SITE_KEY));
            }
        }

        public string COND_NO
        {
            get
            {
                return _COND_NO;
            }
            set
            {
                if (value == _COND_NO)
                {
                    return;
                }

                _COND_NO = value;
                OnPropertyChanged(nameof(COND_NO));
            }
        }

        public string COND_RELATION
        {
            get
            {
                return _COND_RELATION;
            }
            set
            {
                if (value == _COND_RELATION)
                {
                    return;
                }

                _COND_RELATION = value;
                OnPropertyChanged(nameof(COND_RELATION));
            }
        }

        public string COND_OBJECT
        {
            get
            {
                return _COND_OBJECT;
            }
            set
            {
                if (value == _COND_OBJECT)
                {
                    return;
                }

                _COND_OBJECT = value;
                OnPropertyChanged(nameof(COND_OBJECT));
            }
        }

        public string COND_ATTR
        {
            get
            {
                return _COND_ATTR;
            }
            set
            {
                if (value == _COND_ATTR)
                {
                    return;
                }

                _COND_ATTR = value;
                OnPropertyChanged(nameof(COND_ATTR));
            }
        }

        /// <summary>
        /// CONDITION, like the other columns, is stored as given; no setter validates or trims its
        /// value.
        /// </summary>
        public string CONDITION
        {
            get
            {
                return _CONDITION;
            }
            set
            {
                if (value == _CONDITION)
                {
                    return;
                }

                _CONDITION = value;
                OnPropertyChanged(nameof(CONDITION));
            }
        }

        public string COND_VALUE
        {
            get
            {
                return _COND_VALUE;
            }
            set
            {
                if (value == _COND_VALUE)
                {
                    return;
                }

                _COND_VALUE = value;
                OnPropertyChanged(nameof(COND_VALUE));
            }
        }

        /// <summary>
        /// The update time is kept as text; nothing here parses or checks its format.
        /// </summary>
        public string UPDATED_ON
        {
            get
            {
                return _UPDATED_ON;
            }
            set
            {
                if (value == _UPDATED_ON)
                {
                    return;
                }

                _UPDATED_ON = value;
                OnPropertyChanged(nameof(UPDATED_ON));
            }
        }
    }
}
