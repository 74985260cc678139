/*
 * Holds a route system command record as five string properties. Each setter compares the new
 * value with the stored one by string == and only stores it and calls OnPropertyChanged with the
 * property's name when they differ, so repeated assignments of the same text make no call.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigEORouteSystem : BasePropertyChanged
	{
		#region Properties

		private string _eoID;
		public string EOID
		{
			get { return _eoID; }
			set
			{
				// Fields start null: assigning null to a fresh instance is skipped, and assigning
				// "" is not.
				if (value == _eoID) return;
				_eoID = value;
				OnPropertyChanged("EOID");
			}
		}

		private string _routeID;
		public string RouteID
		{
			get { return _routeID; }
			set
			{
				if (value == _routeID) return;
				_routeID = value;
				OnPropertyChanged("RouteID");
			}
		}

		private string _stepID;
		public string StepID
		{
			get { return _stepID; }
			set
			{
				if (value == _stepID) return;
				_stepID = value;
				OnPropertyChanged("StepID");
			}
		}

		private string _systemCmdText;
		public string SystemCmdText
		{
			get { return _systemCmdText; }
			set
			{
				if (value == _systemCmdText) return;
				_systemCmdText = value;
				OnPropertyChanged("SystemCmdText");
			}
		}

		/// <summary>
		/// This field is separate from _systemCmdText, so setting either property leaves the other
		/// as it was.
		/// </summary>
		private string _newSystemCmdText;
		public string NewSystemCmdText
		{
			get { return _newSystemCmdText; }
			set
			{
				if (value == _newSystemCmdText) return;
				_newSystemCmdText = value;
				OnPropertyChanged("NewSystemCmdText");
			}
		}

		#endregion
	}
}
