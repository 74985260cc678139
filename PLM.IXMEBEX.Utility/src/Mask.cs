/*
 * Holds one mask record as change-notifying string properties built on NotifyPropertyChangedBase.
 * Every setter returns early when the new value equals the stored one; otherwise it assigns the
 * field and then raises the notification. ZZ_ID starts null, while every other field starts empty.
 * Values that look numeric, such as KEY_LENGTH and the MIN, MAX and USER_MAX masks, are held as
 * text with no parsing or range check.
 */
using Integration.Controls;
using System.Security.Cryptography;

namespace PLM.IXMEBEX.Utility
{
    public class Mask : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Null at first, so assigning null on a new instance raises no notification, while
        /// assigning "" does.
        /// </summary>
        private string _zz_id;
        private string _mask_id = "";
        private string _default_sign = "";
        private string _ready_flag = "";
        private string _class_name = "";
        private string _primary_sign = "";
        private string _key_name = "";
        /// <summary>
        /// Text, not a number, so "8" and " 8" count as different values.
        /// </summary>
        private string _key_length = "";
        private string _mask = "";
        private string _alp_mask = "";
        /// <summary>
        /// No ordering between MIN_MASK, MAX_MASK and USER_MAX_MASK is enforced; each is set on its
        /// own.
        /// </summary>
        private string _min_mask = "";
        private string _max_mask = "";
        private string _user_max_mask = "";
        /// <summary>
        /// Stored as given; nothing here advances it or checks it against the masks.
        /// </summary>
        private string _current_key = "";
        /// <summary>
        /// Not looked up or checked here; any text is kept.
        /// </summary>
        private string _ref_mask_id = "";
        private string _updated_on = "";
        /// <summary>
        /// Kept as plain text; this class neither runs nor checks it.
        /// </summary>
        private string _db_query = "";
        public string ZZ_ID
        {
            get { return _zz_id; }
            set
            {
                // Ordinal string equality, so only an exact match skips the notification.
                if (value == _zz_id) return;
                _zz_id = value;
                OnPropertyChanged();
            }
        }
        public string MASK_ID
        {
            get { return _mask_id; }
            set
            {
                if (value == _mask_id) return;
                _mask_id = value;
                OnPropertyChanged();
            }
        }
        public string DEFAULT_SIGN
        {
            get { return _default_sign; }
            set
            {
                if (value == _default_sign) return;
                _default_sign = value;
                OnPropertyChanged();
            }
        }
        public string READY_FLAG
        {
            get { return _ready_flag; }
            set
            {
                if (value == _ready_flag) return;
                _ready_flag = value;
                OnPropertyChanged();
            }
        }

        public string CLASS_NAME
        {
            get { return _class_name; }
            set
            {
                if (value == _class_name) return;
                _class_name = value;
                OnPropertyChanged();
            }
        }
        public string PRIMARY_SIGN
        {
            get { return _primary_sign; }
            set
            {
                if (value == _primary_sign) return;
                _primary_sign = value;
                OnPropertyChanged();
            }
        }
        public string KEY_NAME
        {
            get { return _key_name; }
            set
            {
                if (value == _key_name) return;
                _key_name = value;
                OnPropertyChanged();
            }
        }
        public string KEY_LENGTH
        {
            get { return _key_length; }
            set
            {
                // Compared as strings, so a numerically equal value written differently still
                // notifies.
                if (value == _key_length) return;
                _key_length = value;
                OnPropertyChanged();
            }
        }
        public string MASK
        {
            get { return _mask; }
            set
            {
                if (value == _mask) return;
                _mask = value;
                OnPropertyChanged();
            }
        }
        public string ALP_MASK
        {
            get { return _alp_mask; }
            set
            {
                if (value == _alp_mask) return;
                _alp_mask = value;
                OnPropertyChanged();
            }
        }
        public string MIN_MASK
        {
            get { return _min_mask; }
            set
            {
                if (value == _min_mask) return;
                _min_mask = value;
                OnPropertyChanged();
            }
        }
        public string MAX_MASK
        {
            get { return _max_mask; }
            set
            {
                if (value == _max_mask) return;
                _max_mask = value;
                OnPropertyChanged();
            }
        }
        public string USER_MAX_MASK
        {
            get { return _user_max_mask; }
            set
            {
                if (value == _user_max_mask) return;
                _user_max_mask = value;
                OnPropertyChanged();
            }
        }
        public string CURRENT_KEY
        {
            get { return _current_key; }
            set
            {
                if (value == _current_key) return;
                _current_key = value;
                OnPropertyChanged();
            }
        }
        public string REF_MASK_ID
        {
            get { return _ref_mask_id; }
            set
            {
                if (value == _ref_mask_id) return;
                _ref_mask_id = value;
                OnPropertyChanged();
            }
        }
        public string UPDATED_ON
        {
            get { return _updated_on; }
            set
            {
                if (value == _updated_on) return;
                _updated_on = value;
                OnPropertyChanged();
            }
        }
        public string DB_QUERY
        {
            get { return _db_query; }
            set
            {
                if (value == _db_query) return;
                // As in every setter here, notification follows the assignment.
                _db_query = value;
                OnPropertyChanged();
            }
        }
    }
}
