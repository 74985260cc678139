/*
 * A bindable record of one attribute of a logical object or link definition: the two titles that
 * tie it to its definition, its name and type, LegacyAttr, a label and a description. Each setter
 * stores the value and raises PropertyChanged under the property's own name. When the new value
 * equals the old one, the setter does neither.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// An attribute of a logical object or link definition (OBJ_DEF_ATTR); it belongs to the
    /// definition with the same ObjTitle and LinkTitle.
    /// </summary>
    public class LogicalObjAttrDef : BasePropertyChanged
    {
        /// <summary>
        /// All fields start null. LoadLogicalDefs sets every one of them through AttributeText, so
        /// a loaded attribute holds "" rather than null for anything the file leaves out.
        /// </summary>
        private string _objTitle;
        private string _linkTitle;
        private string _attrName;
        private string _attrType;
        private string _legacyAttr;
        private string _labelName;
        private string _description;

        public string ObjTitle
        {
            get
            {
                return _objTitle;
            }
            set
            {
                // == compares string contents, so assigning an equal title from another source
                // raises no notice.
                if (value == _objTitle)
                {
                    return;
                }

                _objTitle = value;
                OnPropertyChanged(nameof(ObjTitle));
            }
        }

        public string LinkTitle
        {
            get
            {
                return _linkTitle;
            }
            set
            {
                if (value == _linkTitle)
                {
                    return;
                }

                _linkTitle = value;
                OnPropertyChanged(nameof(LinkTitle));
            }
        }

        public string AttrName
        {
            get
            {
                return _attrName;
            }
            set
            {
                if (value == _attrName)
                {
                    return;
                }

                _attrName = value;
                OnPropertyChanged(nameof(AttrName));
            }
        }

        public string AttrType
        {
            get
            {
                return _attrType;
            }
            set
            {
                if (value == _attrType)
                {
                    return;
                }

                _attrType = value;
                OnPropertyChanged(nameof(AttrType));
            }
        }

        public string LegacyAttr
        {
            get
            {
                return _legacyAttr;
            }
            set
            {
                if (value == _legacyAttr)
                {
                    return;
                }

                _legacyAttr = value;
                OnPropertyChanged(nameof(LegacyAttr));
            }
        }

        public string LabelName
        {
            get
            {
                return _labelName;
            }
            set
            {
                if (value == _labelName)
                {
                    return;
                }

                _labelName = value;
                OnPropertyChanged(nameof(LabelName));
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
    }
}
