using Integration.Controls;

namespace PLM.IXMEBEX.Analyzer.Models
{
	/// <summary>
	/// A table of the database or of the standard baseline; the counters of the fields that
	/// differ are set for modified tables only.
	/// </summary>
	public class TableList : BasePropertyChanged
	{
		#region Properties

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				if (value == _name) return;
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		private int _fieldsCount;
		public int FieldsCount
		{
			get { return _fieldsCount; }
			set
			{
				if (value == _fieldsCount) return;
				_fieldsCount = value;
				OnPropertyChanged("FieldsCount");
			}
		}

		private int _standardFieldsCount;
		public int StandardFieldsCount
		{
			get { return _standardFieldsCount; }
			set
			{
				if (value == _standardFieldsCount) return;
				_standardFieldsCount = value;
				OnPropertyChanged("StandardFieldsCount");
			}
		}

		private int _modifiedFields;
		public int ModifiedFields
		{
			get { return _modifiedFields; }
			set
			{
				if (value == _modifiedFields) return;
				_modifiedFields = value;
				OnPropertyChanged("ModifiedFields");
			}
		}

		private int _newlyAddedFields;
		public int NewlyAddedFields
		{
			get { return _newlyAddedFields; }
			set
			{
				if (value == _newlyAddedFields) return;
				_newlyAddedFields = value;
				OnPropertyChanged("NewlyAddedFields");
			}
		}

		private int _missingFields;
		public int MissingFields
		{
			get { return _missingFields; }
			set
			{
				if (value == _missingFields) return;
				_missingFields = value;
				OnPropertyChanged("MissingFields");
			}
		}

		#endregion
	}
}
