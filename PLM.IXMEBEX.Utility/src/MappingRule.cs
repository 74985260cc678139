/*
 * Holds one mapping rule as a set of change-notifying properties, all of them strings except the
 * integer Sequence. Each setter compares the new value with the stored one and returns early when
 * they are equal, so listeners hear only real changes. ZZ_ID and TEMPLATE start as null, while the
 * other string fields start empty, so a fresh instance answers null checks differently for them.
 * No property validates or converts what it stores; lengths, flags and dates are kept as raw text.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Notification comes from BasePropertyChanged through OnPropertyChanged, which is called after
    /// the field is assigned, so a handler that reads the property sees the new value.
    /// </summary>
    public class MappingRule : BasePropertyChanged
    {
        /// <summary>
        /// Starts null, unlike the empty-string fields below, so setting null on a fresh instance
        /// raises no notification.
        /// </summary>
        private string _zz_id;
        /// <summary>
        /// Starts at 0 and compares by integer value, so setting 0 first raises nothing.
        /// </summary>
        private int _sequence;
        private string _template;
        /// <summary>
        /// The CAD_ fields hold an object id and label, and a field id, label, type and length.
        /// </summary>
        private string _cad_obj_id = "";
        private string _cad_obj_ui_label = "";
        private string _cad_fld_id = "";
        private string _cad_fld_ui_label = "";
        private string _cad_fld_ui_type = "";
        private string _cad_fld_len = "";
        /// <summary>
        /// Any text is accepted; no set of allowed values is checked here.
        /// </summary>
        private string _direction = "";
        /// <summary>
        /// The OLD_PDM_ fields repeat the CAD_ shape and add a field name.
        /// </summary>
        private string _old_pdm_obj_id = "";
        private string _old_pdm_obj_ui_label = "";
        private string _old_pdm_fld_id = "";
        private string _old_pdm_fld_name = "";
        private string _old_pdm_fld_ui_label = "";
        private string _old_pdm_fld_ui_type = "";
        private string _old_pdm_fld_len = "";
        /// <summary>
        /// The NEW_PDM_ fields repeat the shape as well, with a descriptive name in place of a
        /// name.
        /// </summary>
        private string _new_pdm_obj_id = "";
        private string _new_pdm_obj_ui_label = "";
        private string _new_pdm_fld_id = "";
        private string _new_pdm_fld_ui_label = "";
        private string _new_pdm_fld_descriptive_name = "";
        private string _new_pdm_fld_ui_type = "";
        private string _new_pdm_fld_len = "";
        private string _updt_cad_when_not_fld = "";
        /// <summary>
        /// Held as text rather than a boolean, so whatever string the caller stores is kept as is.
        /// </summary>
        private string _to_upper_case = "";
        private string _extra_data = "";
        /// <summary>
        /// Kept as a string and never parsed, so its format is whatever the caller supplies.
        /// </summary>
        private string _updated_on = "";

        public string ZZ_ID
        {
            get { return _zz_id; }
            set
            {
                // String == compares values ordinally, so a value that differs only in case still
                // counts as a change and is notified.
                if (value == _zz_id) return;
                _zz_id = value;
                OnPropertyChanged();
            }
        }
        public int Sequence
        {
            get { return _sequence; }
            set
            {
                // Integer comparison, so only a different number raises a notification.
                if (value == _sequence) return;
                _sequence = value;
                OnPropertyChanged();
            }
        }
        public string TEMPLATE
        {
            get { return _template; }
            set
            {
                if (value == _template) return;
                _template = value;
                OnPropertyChanged();
            }
        }
        public string CAD_OBJ_ID
        {
            get { return _cad_obj_id; }
            set
            {
                if (value == _cad_obj_id) return;
                _cad_obj_id = value;
                OnPropertyChanged();
            }
        }
        public string CAD_OBJ_UI_LABEL
        {
            get { return _cad_obj_ui_label; }
            set
            {
                if (value == _cad_obj_ui_label) return;
                _cad_obj_ui_label = value;
                OnPropertyChanged();
            }
        }
        public string CAD_FLD_ID
        {
            get { return _cad_fld_id; }
            set
            {
                if (value == _cad_fld_id) return;
                _cad_fld_id = value;
                OnPropertyChanged();
            }
        }
        public string CAD_FLD_UI_LABEL
        {
            get { return _cad_fld_ui_label; }
            set
            {
                if (value == _cad_fld_ui_label) return;
                _cad_fld_ui_label = value;
                OnPropertyChanged();
            }
        }
        public string CAD_FLD_UI_TYPE
        {
            get { return _cad_fld_ui_type; }
            set
            {
                if (value == _cad_fld_ui_type) return;
                _cad_fld_ui_type = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The length is text, so "10" and "010" count as different values and each triggers a
        /// notification.
        /// </summary>
        public string CAD_FLD_LEN
        {
            get { return _cad_fld_len; }
            set
            {
                if (value == _cad_fld_len) return;
                _cad_fld_len = value;
                OnPropertyChanged();
            }
        }
        public string DIRECTION
        {
            get { return _direction; }
            set
            {
                if (value == _direction) return;
                _direction = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_OBJ_ID
        {
            get { return _old_pdm_obj_id; }
            set
            {
                if (value == _old_pdm_obj_id) return;
                _old_pdm_obj_id = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_OBJ_UI_LABEL
        {
            get { return _old_pdm_obj_ui_label; }
            set
            {
                if (value == _old_pdm_obj_ui_label) return;
                _old_pdm_obj_ui_label = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_FLD_ID
        {
            get { return _old_pdm_fld_id; }
            set
            {
                if (value == _old_pdm_fld_id) return;
                _old_pdm_fld_id = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Only the OLD_PDM_ group has a NAME property.
        /// </summary>
        public string OLD_PDM_FLD_NAME
        {
            get { return _old_pdm_fld_name; }
            set
            {
                if (value == _old_pdm_fld_name) return;
                _old_pdm_fld_name = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_FLD_UI_LABEL
        {
            get { return _old_pdm_fld_ui_label; }
            set
            {
                if (value == _old_pdm_fld_ui_label) return;
                _old_pdm_fld_ui_label = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_FLD_UI_TYPE
        {
            get { return _old_pdm_fld_ui_type; }
            set
            {
                if (value == _old_pdm_fld_ui_type) return;
                _old_pdm_fld_ui_type = value;
                OnPropertyChanged();
            }
        }
        public string OLD_PDM_FLD_LEN
        {
            get { return _old_pdm_fld_len; }
            set
            {
                if (value == _old_pdm_fld_len) return;
                _old_pdm_fld_len = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_OBJ_ID
        {
            get { return _new_pdm_obj_id; }
            set
            {
                if (value == _new_pdm_obj_id) return;
                _new_pdm_obj_id = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_OBJ_UI_LABEL
        {
            get { return _new_pdm_obj_ui_label; }
            set
            {
                if (value == _new_pdm_obj_ui_label) return;
                _new_pdm_obj_ui_label = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_FLD_ID
        {
            get { return _new_pdm_fld_id; }
            set
            {
                if (value == _new_pdm_fld_id) return;
                _new_pdm_fld_id = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_FLD_UI_LABEL
        {
            get { return _new_pdm_fld_ui_label; }
            set
            {
                if (value == _new_pdm_fld_ui_label) return;
                _new_pdm_fld_ui_label = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Only the NEW_PDM_ group has a descriptive name property.
        /// </summary>
        public string NEW_PDM_FLD_DESCRIPTIVE_NAME
        {
            get { return _new_pdm_fld_descriptive_name; }
            set
            {
                if (value == _new_pdm_fld_descriptive_name) return;
                _new_pdm_fld_descriptive_name = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_FLD_UI_TYPE
        {
            get { return _new_pdm_fld_ui_type; }
            set
            {
                if (value == _new_pdm_fld_ui_type) return;
                _new_pdm_fld_ui_type = value;
                OnPropertyChanged();
            }
        }
        public string NEW_PDM_FLD_LEN
        {
            get { return _new_pdm_fld_len; }
            set
            {
                if (value == _new_pdm_fld_len) return;
                _new_pdm_fld_len = value;
                OnPropertyChanged();
            }
        }
        public string UPDT_CAD_WHEN_NOT_FLD
        {
            get { return _updt_cad_when_not_fld; }
            set
            {
                if (value == _updt_cad_when_not_fld) return;
                _updt_cad_when_not_fld = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Equality is exact, so changing "y" to "Y" counts as a change.
        /// </summary>
        public string TO_UPPER_CASE
        {
            get { return _to_upper_case; }
            set
            {
                if (value == _to_upper_case) return;
                _to_upper_case = value;
                OnPropertyChanged();
            }
        }
        public string EXTRA_DATA
        {
            get { return _extra_data; }
            set
            {
                if (value == _extra_data) return;
                _extra_data = value;
                OnPropertyChanged();
            }
        }
        public string UPDATED_ON
        {
            get { return _updated_on; }
            set
            {
                // As in every setter here, the field is assigned before notification, so handlers
                // read the updated value.
                if (value == _updated_on) return;
                _updated_on = value;
                OnPropertyChanged();
            }
        }
    }
}
