/*
 * Holds the counts for a list type found in both the database and the baseline whose values
 * differ. PrepareListTypesDifferences fills them from the detail rows that CompareListValues
 * returns, and each setter raises a change notice only when the value really changes.
 */
namespace PLM.IXMEBEX.Analyzer.DataModel
{
	/// <summary>
	/// A list type found in the database and in the standard baseline whose values differ;
	/// ValuesCount counts the database values.
	/// </summary>
	public class ListType : BaseListType
	{
		#region Properties

		/// <summary>
		/// The number of baseline rows grouped under this type name.
		/// </summary>
		private int _standardValuesCount;
		public int StandardValuesCount
		{
			get { return _standardValuesCount; }
			set
			{
				if (value == _standardValuesCount) return;
				_standardValuesCount = value;
				OnPropertyChanged("StandardValuesCount");
			}
		}

		/// <summary>
		/// With 10 database values and 9 baseline values, where one VALUE_ID is new and one
		/// description changed, this is 1, NewlyAddedValues is 1 and MissingValues is 0.
		/// </summary>
		private int _modifiedValues;
		public int ModifiedValues
		{
			get { return _modifiedValues; }
			set
			{
				if (value == _modifiedValues) return;
				_modifiedValues = value;
				OnPropertyChanged("ModifiedValues");
			}
		}

		private int _newlyAddedValues;
		public int NewlyAddedValues
		{
			get { return _newlyAddedValues; }
			set
			{
				if (value == _newlyAddedValues) return;
				_newlyAddedValues = value;
				OnPropertyChanged("NewlyAddedValues");
			}
		}

		private int _missingValues;
		public int MissingValues
		{
			get { return _missingValues; }
			set
			{
				if (value == _missingValues) return;
				_missingValues = value;
				OnPropertyChanged("MissingValues");
			}
		}

		#endregion
	}
}
