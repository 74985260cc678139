using PLM.IXMEBEX.Utility;

namespace PLM.IXMEBEX.Analyzer.Models
{
	/// <summary>
	/// A field of a modified table that differs from the standard baseline: Differs is Modified,
	/// Newly Added or Missing, and Comments holds the standard definition.
	/// </summary>
	public class TableField : SourceField
	{
		#region Properties

		private string _table;
		public string Table
		{
			get { return _table; }
			set
			{
				if (value == _table) return;
				_table = value;
				OnPropertyChanged("Table");
			}
		}

		#endregion
	}
}
