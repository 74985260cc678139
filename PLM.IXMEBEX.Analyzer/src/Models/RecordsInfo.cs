using Integration.Controls;

namespace PLM.IXMEBEX.Analyzer.Models
{
	/// <summary>
	/// The number of records that a topic holds in a table.
	/// </summary>
	public class RecordsInfo : BasePropertyChanged
	{
		#region Properties

		private string _topic;
		public string Topic
		{
			get { return _topic; }
			set
			{
				if (value == _topic) return;
				_topic = value;
				OnPropertyChanged("Topic");
			}
		}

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

		private string _comments;
		public string Comments
		{
			get { return _comments; }
			set
			{
				if (value == _comments) return;
				_comments = value;
				OnPropertyChanged("Comments");
			}
		}

		#endregion
	}
}
