/*
 * Holds a source table's name, description, comments, Differs text and its SourceField collection.
 * It also holds five comparison counts, each mirrored by a UIFlag_ display string. Every setter
 * skips equal values, and each count setter notifies both the count and its flag so bindings to
 * either one refresh.
 */
using System.Collections.ObjectModel;
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class SourceTable : BasePropertyChanged
	{
		/// <summary>
		/// Fields starts as an empty ObservableCollection. Its setter compares by reference, so
		/// changes to items inside it raise only the collection's own events.
		/// </summary>
		private ObservableCollection<SourceField> _fields = new ObservableCollection<SourceField>();
private string _name;
		private string _description;
		private string _comments;
		private string _differs;
		private int _matching;
		private int _mismatch;
		private int _duplicates;
		private int _newlyAdded;
		private int _missing;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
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
		public ObservableCollection<SourceField> Fields
		{
			get
			{
				return _fields;
			}
			set
			{
				if (value == _fields)
				{
					return;
				}
				_fields = value;
				OnPropertyChanged(nameof(Fields));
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
				// UIFlag_Matching reads _matching directly, so this notification is what refreshes
				// it. Mismatch, Duplicates, NewlyAdded and Missing pair with their flags the same
				// way.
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
				// Counts of zero or below show as "": Missing 5 shows "5" and Missing 0 shows
				// nothing. All five flags use this rule.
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
