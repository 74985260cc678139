/*
 * Holds a source list type with its description, comments, values and five comparison counts:
 * Matching, Mismatch, Duplicates, NewlyAdded and Missing. Each count has a UIFlag_ string for
 * display. A count setter raises PropertyChanged for both the count and its UIFlag_ twin, because
 * the flag getters read the backing fields and have no setters of their own.
 */
using System.Collections.ObjectModel;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class SourceList : BasePropertyChanged
	{
		/// <summary>
		/// Values starts as an empty collection and is null only if a caller assigns null.
		/// </summary>
		private ObservableCollection<SourceListValue> _values = new ObservableCollection<SourceListValue>();
private string _typeName;
		private string _description;
		private string _comments;
		private int _matching;
		private int _mismatch;
		private int _duplicates;
		private int _newlyAdded;
		private int _missing;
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
		public string Description
		{
			get
			{
				return _description;
			}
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
		public ObservableCollection<SourceListValue> Values
		{
			get
			{
				return _values;
			}
			set
			{
				if (value == _values)
				{
					return;
				}
				_values = value;
				OnPropertyChanged(nameof(Values));
			}
		}
		public int Matching
		{
			get
			{
				return _matching;
			}
			set
			{
				if (value == _matching)
				{
					return;
				}
				_matching = value;
				OnPropertyChanged(nameof(Matching));
				// Without this second notification, a bound UIFlag_Matching would keep showing the
				// old count. The other four count setters notify their flags the same way.
				OnPropertyChanged(nameof(UIFlag_Matching));
			}
		}
		public int Mismatch
		{
			get
			{
				return _mismatch;
			}
			set
			{
				if (value == _mismatch)
				{
					return;
				}
				_mismatch = value;
				OnPropertyChanged(nameof(Mismatch));
				OnPropertyChanged(nameof(UIFlag_Mismatch));
			}
		}
		public int Duplicates
		{
			get
			{
				return _duplicates;
			}
			set
			{
				if (value == _duplicates)
				{
					return;
				}
				_duplicates = value;
				OnPropertyChanged(nameof(Duplicates));
				OnPropertyChanged(nameof(UIFlag_Duplicates));
			}
		}
		public int NewlyAdded
		{
			get
			{
				return _newlyAdded;
			}
			set
			{
				if (value == _newlyAdded)
				{
					return;
				}
				_newlyAdded = value;
				OnPropertyChanged(nameof(NewlyAdded));
				OnPropertyChanged(nameof(UIFlag_NewlyAdded));
			}
		}
		public int Missing
		{
			get
			{
				return _missing;
			}
			set
			{
				if (value == _missing)
				{
					return;
				}
				_missing = value;
				OnPropertyChanged(nameof(Missing));
				OnPropertyChanged(nameof(UIFlag_Missing));
			}
		}

		public string UIFlag_Matching
		{
			get
			{
				// Zero and negative counts show as empty text: Matching 3 gives "3", while 0 or -2
				// gives "". The other four flags follow the same rule.
				if (this._matching <= 0)
				{
					return "";
				}
				else
				{
					return this._matching.ToString();
				}
			}
		}
		public string UIFlag_Mismatch
		{
			get
			{
				if (this._mismatch <= 0)
				{
					return "";
				}
				else
				{
					return this._mismatch.ToString();
				}
			}
		}
		public string UIFlag_Duplicates
		{
			get
			{
				if (this._duplicates <= 0)
				{
					return "";
				}
				else
				{
					return this._duplicates.ToString();
				}
			}
		}
		public string UIFlag_NewlyAdded
		{
			get
			{
				if (this._newlyAdded <= 0)
				{
					return "";
				}
				else
				{
					return this._newlyAdded.ToString();
				}
			}
		}
		public string UIFlag_Missing
		{
			get
			{
				if (this._missing <= 0)
				{
					return "";
				}
				else
				{
					return this._missing.ToString();
				}
			}
		}
	}
}
