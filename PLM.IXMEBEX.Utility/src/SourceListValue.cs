/*
 * Holds one value of a source list: its TypeName, numeric ValueID, ShortDescription, Differs text
 * and Comments. Each real change raises PropertyChanged through BasePropertyChanged.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class SourceListValue : BasePropertyChanged
	{
private string _typeName;
		/// <summary>
		/// Starts at -1 rather than 0, so 0 is seen only after it is assigned.
		/// </summary>
		private int _valueID = -1;
		private string _shortDescription;
		
		private string _differs;
		private string _comments;
		public string TypeName
		{
			get
			{
				return _typeName;
			}
			set
			{
				if (value == _typeName)
				{
					return;
				}
				_typeName = value;
				OnPropertyChanged(nameof(TypeName));
			}
		}
		public int ValueID
		{
			get
			{
				return _valueID;
			}
			set
			{
				if (value == _valueID)
				{
					return;
				}
				_valueID = value;
				OnPropertyChanged(nameof(ValueID));
			}
		}
		public string ShortDescription
		{
			get
			{
				return _shortDescription;
			}
			set
			{
				if (value == _shortDescription)
				{
					return;
				}
				_shortDescription = value;
				OnPropertyChanged(nameof(ShortDescription));
			}
		}
				public string Differs 
		{
			get	{ return _differs; }
			set 
			{
				if (value == _differs)
				{ 
					return;
				}
				_differs = value; 
				OnPropertyChanged(nameof(Differs));
			}
		}
		public string Comments
		{
			get
			{
				return _comments;
			}
			set
			{
				if (value == _comments)
				{
					return;
				}
				_comments = value;
				OnPropertyChanged(nameof(Comments));
			}
		}

	}
}
