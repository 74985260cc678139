/*
 * Holds one setting as four string properties. Each starts as "", and each setter returns on an
 * equal value and otherwise stores the value and calls OnPropertyChanged with the property's name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigSetting : BasePropertyChanged
	{
		#region Properties

		private string _category = "";
		public string Category
		{
			get { return _category; }
			set
			{
				// Because _category starts as "", a fresh instance given "" makes no call, and one
				// given null does.
				if (value == _category) return;
				_category = value;
				OnPropertyChanged("Category");
			}
		}

		private string _name = "";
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

		private string _value = "";
		public string Value
		{
			get { return _value; }
			set
			{
				// Inside this setter, value is the assigned argument and _value is the stored
				// field; the two are compared by string ==.
				if (value == _value) return;
				_value = value;
				OnPropertyChanged("Value");
			}
		}

		private string _comments = "";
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

		#endregion Properties
	}
}
