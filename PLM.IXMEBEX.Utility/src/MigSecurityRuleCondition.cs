/*
 * Holds one condition row as thirteen string properties, all backed by fields that default to "".
 * Each setter stores a changed value and then calls OnPropertyChanged with that property's name.
 * Four codes carry a str_ twin (anor, open, oper, clos), while cnum, keyn, valu and updt stand
 * alone. The twins are independent properties and nothing here keeps a code and its display text
 * in step, so whoever fills the row sets both. The class holds no reference to a MigSecurityRule
 * object; RULE_ID is its only tie to one.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// A condition row of a security rule, keyed by RULE_ID. Each raw code has a matching str_
    /// display text, as in MigMaskCondition.
    /// </summary>
    public class MigSecurityRuleCondition : BasePropertyChanged
    {
        /// <summary>
        /// Until it is assigned, RULE_ID reads as "" and not null, so two conditions whose key was
        /// never set compare equal on RULE_ID.
        /// </summary>
        private string _RULE_ID = "";
        private string _cnum = "";
        private string _anor = "";
        private string _str_anor = "";
        private string _open = "";
        private string _str_open = "";
        private string _keyn = "";
        private string _oper = "";
        private string _str_oper = "";
        private string _valu = "";
        private string _clos = "";
        private string _str_clos = "";
        private string _updt = "";

        public string RULE_ID
        {
            get
            {
                return _RULE_ID;
            }
            set
            {
                // The early return means that re-assigning the same text leads to no
                // OnPropertyChanged call. Only a real change notifies.
                if (value == _RULE_ID)
                {
                    return;
                }

                _RULE_ID = value;
                OnPropertyChanged(nameof(RULE_ID));
            }
        }

        public string cnum
        {
            get
            {
                return _cnum;
            }
            set
            {
                if (value == _cnum)
                {
                    return;
                }

                // The field is written before OnPropertyChanged runs, so anything that call
                // reaches already sees the new cnum.
                _cnum = value;
                OnPropertyChanged(nameof(cnum));
            }
        }

        public string anor
        {
            get
            {
                return _anor;
            }
            set
            {
                if (value == _anor)
                {
                    return;
                }

                _anor = value;
                OnPropertyChanged(nameof(anor));
            }
        }

        public string str_anor
        {
            get
            {
                return _str_anor;
            }
            set
            {
                if (value == _str_anor)
                {
                    return;
                }

                // Setting str_anor leaves anor untouched, and the reverse is also true, so the
                // pair can drift apart if only one side is updated.
                _str_anor = value;
                OnPropertyChanged(nameof(str_anor));
            }
        }

        public string open
        {
            get
            {
                return _open;
            }
            set
            {
                if (value == _open)
                {
                    return;
                }

                _open = value;
                OnPropertyChanged(nameof(open));
            }
        }

        public string str_open
        {
            get
            {
                return _str_open;
            }
            set
            {
                if (value == _str_open)
                {
                    return;
                }

                _str_open = value;
                OnPropertyChanged(nameof(str_open));
            }
        }

        public string keyn
        {
            get
            {
                return _keyn;
            }
            set
            {
                if (value == _keyn)
                {
                    return;
                }

                _keyn = value;
                OnPropertyChanged(nameof(keyn));
            }
        }

        public string oper
        {
            get
            {
                return _oper;
            }
            set
            {
                if (value == _oper)
                {
                    return;
                }

                _oper = value;
                OnPropertyChanged(nameof(oper));
            }
        }

        public string str_oper
        {
            get
            {
                return _str_oper;
            }
            set
            {
                if (value == _str_oper)
                {
                    return;
                }

                _str_oper = value;
                OnPropertyChanged(nameof(str_oper));
            }
        }

        public string valu
        {
            get
            {
                return _valu;
            }
            set
            {
                if (value == _valu)
                {
                    return;
                }

                // valu is kept as raw text with no type check. "10" and "10.0" count as different
                // values, so changing one to the other stores it and notifies.
                _valu = value;
                OnPropertyChanged(nameof(valu));
            }
        }

        public string clos
        {
            get
            {
                return _clos;
            }
            set
            {
                if (value == _clos)
                {
                    return;
                }

                _clos = value;
                OnPropertyChanged(nameof(clos));
            }
        }

        public string str_clos
        {
            get
            {
                return _str_clos;
            }
            set
            {
                if (value == _str_clos)
                {
                    return;
                }

                _str_clos = value;
                OnPropertyChanged(nameof(str_clos));
            }
        }

        public string updt
        {
            get
            {
                return _updt;
            }
            set
            {
                if (value == _updt)
                {
                    return;
                }

                // No parsing or format check happens on assignment, so any text is stored as
                // given, and so is null.
                _updt = value;
                OnPropertyChanged(nameof(updt));
            }
        }
    }
}
