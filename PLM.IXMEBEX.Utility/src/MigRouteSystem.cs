/*
 * Holds one route system command as four string properties, each stored in its own field and set
 * through a guard that skips equal values before storing and calling OnPropertyChanged with the
 * property's name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigRouteSystem : BasePropertyChanged
	{
		#region Properties

		private string _routeID;
		public string RouteID
		{
			get { return _routeID; }
			set
			{
				// Fields start null: a first assignment of null returns here, and a first
				// assignment of "" does not.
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
		/// Setting NewSystemCmdText writes only this field; SystemCmdText keeps its value.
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
