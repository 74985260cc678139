/*
 * Holds one ordered operation with its operation text, details, status and stored procedure name.
 * Change notification goes through NotifyPropertyChangedBase and fires only when a value differs.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility 
{public class PreConvOperation : NotifyPropertyChangedBase 
	{
		private int _order; 
		/// <summary>
		/// The string fields start as "" rather than null, so bound columns show empty text until
		/// something is assigned. Order starts at 0.
		/// </summary>
		private string _operation=""; 
		private string _details=""; 
		private string _status=""; 
		private string _storedProcedure="";
		public int Order
		{ 
			get { return _order; }
			set 
			{
 				if (value == _order)
				{ 
					return;
				}
				_order = value; 
				OnPropertyChanged(nameof(Order));
			}
		}

		public string Operation 
		{
			get	{return _operation; }
			set 
			{ 
				if (value == _operation)
				{ 
					return;
				}
				_operation = value; 
				OnPropertyChanged(nameof(Operation));
			}
		}
		public string Details 
		{
			get	{ return _details; }
			set 
			{ 
				if (value == _details) 
				{
					return;
				}
				_details = value; 
				OnPropertyChanged(nameof(Details));
			}
		}
		public string Status 
		{
			get	{return _status; }
			set 
			{ 
				if (value == _status)
				{
					return;
				}
				_status = value;
				OnPropertyChanged(nameof(Status));
			}
		} 
		public string StoredProcedure 
		{
			get	{ return _storedProcedure; }
			set 
			{
				if (value == _storedProcedure)
				{ 
					return;
				}
				_storedProcedure = value; 
				OnPropertyChanged(nameof(StoredProcedure));
			}
		}
}
}
