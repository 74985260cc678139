/*
 * Holds one source field's Name, Description, DataType, CharMaxLength, AttrType, UdtpReference,
 * Comments and Differs text. PropertyChanged is raised through BasePropertyChanged.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class SourceField : BasePropertyChanged 
	{
		private string _name; 
		private string _description; 
		private string _dataType; 
		/// <summary>
		/// Starts at -1 rather than 0, so a length of 0 appears only when it is assigned
		/// explicitly.
		/// </summary>
		private int _charMaxLength=-1; 
private string _attrType;
		private string _udtpReference; 
		private string _comments; 
		private string _differs;

		public string Name 
		{
			get	{ return _name; }
			set 
			{
				// Like every setter here, this one returns before notifying when the new value
				// equals the stored one, so assigning the same value again raises no event.
				if (value == _name) 
				{
					return;
				}
				_name = value; 
				OnPropertyChanged(nameof(Name));
			}
		}

		public string Description 
		{
			get	{ return _description; }
			set 
			{
				if (value == _description)
				{ 
					return;
				}
				_description = value; 
				OnPropertyChanged(nameof(Description));
			}
		}

		public string DataType 
		{
			get	{ return _dataType; }
			set 
			{
				if (value == _dataType)
				{ 
					return;
				}
				_dataType = value; OnPropertyChanged(nameof(DataType));
			}
		}
		public int CharMaxLength 
		{
			get	{ return _charMaxLength; }
			set 
			{
				if (value == _charMaxLength)
				{ 
					return;
				}
				_charMaxLength = value; 
				OnPropertyChanged(nameof(CharMaxLength));
			}
		}
		public string AttrType 
		{
			get	{ return _attrType; }
			set 
			{
				if (value == _attrType)
				{ 
					return;
				}
				_attrType = value; 
			OnPropertyChanged(nameof(AttrType));
			}
		}
		public string UdtpReference 
		{
			get	{ return _udtpReference; }
			set 
			{
				if (value == _udtpReference)
				{ 
					return;
				}
				_udtpReference = value; 
			OnPropertyChanged(nameof(UdtpReference));
			}
		}
		public string Comments 
		{
			get	{ return _comments; }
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
	}
}
