/*
 * Holds one folder type row as five string properties. Each setter skips unchanged values and
 * otherwise stores the value and calls OnPropertyChanged with the matching property name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigFolderType : BasePropertyChanged
	{
		#region Properties

		private string _valueID;
		public string ValueID
		{
			get { return _valueID; }
			set
			{
				if (value == _valueID) return;
				_valueID = value;
				OnPropertyChanged("ValueID");
			}
		}

		private string _shortDescription;
		public string ShortDescription
		{
			get { return _shortDescription; }
			set
			{
				if (value == _shortDescription) return;
				_shortDescription = value;
				OnPropertyChanged("ShortDescription");
			}
		}

		private string _lnFolderType;
		public string LnFolderType 
		{
			get { return _lnFolderType; }
			set
			{
				if (value == _lnFolderType) return;
				_lnFolderType = value;
				OnPropertyChanged("LnFolderType");
			}
		}

		private string _lnDescription;
		public string LnDescription 
		{
			get { return _lnDescription; }
			set
			{
				if (value == _lnDescription) return;
				_lnDescription = value;
				OnPropertyChanged("LnDescription");
			}
		}

		/// <summary>
		/// This flag is stored as text, not bool, so the guard compares strings: changing "true" to
		/// "True" counts as a change and makes a call.
		/// </summary>
		private string _isPdMasterData;
		public string IsPdMasterData 
		{
			get { return _isPdMasterData; }
			set
			{
				// With the field starting null, a first assignment of null returns here without a
				// call.
				if (value == _isPdMasterData) return;
				_isPdMasterData = value;
				OnPropertyChanged("IsPdMasterData");
			}
		}

		#endregion
	}
}
