/*
 * Holds one document type record as five change-notifying string properties on
 * BasePropertyChanged; each setter skips equal values and otherwise assigns the field, then
 * notifies.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class MigDocType : BasePropertyChanged
    {
        /// <summary>
        /// All five fields start null, so a first assignment of null raises no notification, but a
        /// first assignment of "" does.
        /// </summary>
        private string _valueID;
        private string _shortDescription;
        private string _lnDocumentType;
        private string _lnDescription;
        private string _isPdMasterData;

        public string ValueID
        {
            get { return _valueID; }
            set
            {
                if (value == _valueID) return;
                _valueID = value;
                OnPropertyChanged();
            }
        }
        public string ShortDescription
        {
            get { return _shortDescription; }
            set
            {
                if (value == _shortDescription) return;
                _shortDescription = value;
                OnPropertyChanged();
            }
        }
        public string LnDocumentType
        {
            get { return _lnDocumentType; }
            set
            {
                if (value == _lnDocumentType) return;
                _lnDocumentType = value;
                OnPropertyChanged();
            }
        }
        public string LnDescription
        {
            get { return _lnDescription; }
            set
            {
                if (value == _lnDescription) return;
                _lnDescription = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// A string, not a bool, so whatever text is stored is kept as is.
        /// </summary>
        public string IsPdMasterData
        {
            get { return _isPdMasterData; }
            set
            {
                if (value == _isPdMasterData) return;
                _isPdMasterData = value;
                OnPropertyChanged();
            }
        }

    }
}
