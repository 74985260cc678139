using Integration.Controls;

namespace PLM.IXMEBEX.Analyzer.Models
{
	/// <summary>
	/// A character column with values that hold characters outside 7-bit ASCII, and the number of
	/// such records.
	/// </summary>
	public class HighAsciiTableField : BasePropertyChanged
	{
		#region Properties

		private string _tableName;
		public string TableName
		{
			get { return _tableName; }
			set
			{
				if (value == _tableName) return;
				_tableName = value;
				OnPropertyChanged("TableName");
			}
		}

		private string _fieldName;
		public string FieldName
		{
			get { return _fieldName; }
			set
			{
				if (value == _fieldName) return;
				_fieldName = value;
				OnPropertyChanged("FieldName");
			}
		}

		private string _dataType;
		public string DataType
		{
			get { return _dataType; }
			set
			{
				if (value == _dataType) return;
				_dataType = value;
				OnPropertyChanged("DataType");
			}
		}

		private int _recordsCount;
		public int RecordsCount
		{
			get { return _recordsCount; }
			set
			{
				if (value == _recordsCount) return;
				_recordsCount = value;
				OnPropertyChanged("RecordsCount");
			}
		}

		#endregion
	}
}
