/*
 * Holds the metadata of one thumbnail record: its own key and revision, the key, type and revision
 * of the object it belongs to, a thumbnail type, an out-of-date marker, a GUID string and two
 * timestamps. It derives from NotifyPropertyChangedBase. Each setter returns early on an equal
 * value; otherwise it stores the new value and raises PropertyChanged with the property's public
 * name.
 */
using System;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
    public class ThumbnailImage : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The string fields start as string.Empty, so the getters return "" rather than null on a
        /// new instance.
        /// </summary>
        private string _key = string.Empty;
        private string _revision = string.Empty;
        private string _objType = string.Empty;
        private string _objKey = string.Empty;
        private string _objRevision = string.Empty;
        private string _thumbnailType = string.Empty;
        private string _outOfDate = string.Empty;
        private string _guid = string.Empty;
        /// <summary>
        /// The timestamps have no initializer, so they start as DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _createdOn;
        private DateTime _updatedOn;
        public string Key
        {
            get { return _key; }
            set
            {
                if (value == _key)
                    return;

                _key = value;

                OnPropertyChanged("Key");
            }
        }
        public string Revision
        {
            get { return _revision; }
            set
            {
                if (value == _revision)
                    return;

                _revision = value;

                OnPropertyChanged("Revision");
            }
        }
        /// <summary>
        /// The public name differs from the field name _objType. The event uses the property name,
        /// which is what bindings listen for.
        /// </summary>
        public string ObjectType
        {
            get { return _objType; }
            set
            {
                if (value == _objType)
                    return;

                _objType = value;

                OnPropertyChanged("ObjectType");
            }
        }
        public string ObjectKey
        {
            get { return _objKey; }
            set
            {
                if (value == _objKey)
                    return;

                _objKey = value;

                OnPropertyChanged("ObjectKey");
            }
        }
        public string ObjectRevision
        {
            get { return _objRevision; }
            set
            {
                if (value == _objRevision)
                    return;

                _objRevision = value;

                OnPropertyChanged("ObjectRevision");
            }
        }
        public string ThumbnailType
        {
            get { return _thumbnailType; }
            set
            {
                if (value == _thumbnailType)
                    return;

                _thumbnailType = value;

                OnPropertyChanged("ThumbnailType");
            }
        }
        /// <summary>
        /// The out-of-date state is kept as a string, not a bool. Any text is accepted and compared
        /// literally.
        /// </summary>
        public string OutOfDate
        {
            get { return _outOfDate; }
            set
            {
                if (value == _outOfDate)
                    return;

                _outOfDate = value;

                OnPropertyChanged("OutOfDate");
            }
        }
        /// <summary>
        /// The GUID is held as text and is not parsed. Differently cased or formatted spellings of
        /// the same identifier count as a change.
        /// </summary>
        public string GUID
        {
            get { return _guid; }
            set
            {
                if (value == _guid)
                    return;

                _guid = value;

                OnPropertyChanged("GUID");
            }
        }
        public DateTime CreatedOn
        {
            get { return _createdOn; }
            set
            {
                // DateTime equality compares only ticks and ignores Kind. Assigning the same
                // instant with a different Kind is skipped, and the old Kind is kept.
                if (value == _createdOn)
                    return;

                _createdOn = value;

                OnPropertyChanged("CreatedOn");
            }
        }
        public DateTime UpdatedOn
        {
            get { return _updatedOn; }
            set
            {
                // Because of the same tick-only comparison, an update that differs only in Kind
                // raises no "UpdatedOn" event and leaves the stored value unchanged.
                if (value == _updatedOn)
                    return;

                _updatedOn = value;

                OnPropertyChanged("UpdatedOn");
            }
        }
    }
}
