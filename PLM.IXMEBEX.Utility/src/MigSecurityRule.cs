/*
 * Holds one rule record as six string properties, each backed by a field that starts as the empty
 * string, so every getter returns "" rather than null until a value is assigned. Each setter
 * compares the new value with the stored one and returns early when they match. Otherwise it
 * stores the value and only then calls OnPropertyChanged with the property name, so code reached
 * by that call reads the new value.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// One row of SEC_RULES; its conditions are the MigSecurityRuleCondition rows with the same RULE_ID.
    /// </summary>
    public class MigSecurityRule : BasePropertyChanged
    {
        /// <summary>
        /// With "" as the default, assigning "" to a fresh instance does nothing: the equality
        /// check matches and OnPropertyChanged is not called.
        /// </summary>
        private string _ZZ_ID = "";
        private string _RULE_ID = "";
        private string _DESCRIPTION = "";
        private string _OBJ_ID = "";
        private string _LINK_ID = "";
        private string _DB_QUERY = "";

        public string ZZ_ID
        {
            get
            {
                return _ZZ_ID;
            }
            set
            {
                // String == compares contents, so assigning an equal text held in a separate
                // string instance is skipped. Assigning null when the field holds "" is a change,
                // so null is stored and the setter notifies.
                if (value == _ZZ_ID)
                {
                    return;
                }

                _ZZ_ID = value;
                OnPropertyChanged(nameof(ZZ_ID));
            }
        }

        public string RULE_ID
        {
            get
            {
                return _RULE_ID;
            }
            set
            {
                if (value == _RULE_ID)
                {
                    return;
                }

                _RULE_ID = value;
                OnPropertyChanged(nameof(RULE_ID));
            }
        }

        public string DESCRIPTION
        {
            get
            {
                return _DESCRIPTION;
            }
            set
            {
                if (value == _DESCRIPTION)
                {
                    return;
                }

                _DESCRIPTION = value;
                OnPropertyChanged(nameof(DESCRIPTION));
            }
        }

        public string OBJ_ID
        {
            get
            {
                return _OBJ_ID;
            }
            set
            {
                if (value == _OBJ_ID)
                {
                    return;
                }

                _OBJ_ID = value;
                OnPropertyChanged(nameof(OBJ_ID));
            }
        }

        public string LINK_ID
        {
            get
            {
                return _LINK_ID;
            }
            set
            {
                if (value == _LINK_ID)
                {
                    return;
                }

                _LINK_ID = value;
                OnPropertyChanged(nameof(LINK_ID));
            }
        }

        public string DB_QUERY
        {
            get
            {
                return _DB_QUERY;
            }
            set
            {
                if (value == _DB_QUERY)
                {
                    return;
                }

                _DB_QUERY = value;
                OnPropertyChanged(nameof(DB_QUERY));
            }
        }
    }
}
