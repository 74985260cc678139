/*
 * Holds one route step as four string properties, each set through a guard that returns on an
 * equal value and otherwise stores the value and calls OnPropertyChanged with the property's name.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigRouteStep : BasePropertyChanged
	{
		#region Properties

		private string _routeID;
		public string RouteID
		{
			get { return _routeID; }
			set
			{
				// Fields start null, so assigning null to a fresh instance makes no call, while
				// assigning "" does.
				if (value == _routeID) return;
				_routeID = value;
				OnPropertyChanged("RouteID");
			}
		}

		private string _stepType;
		public string StepType
		{
			get { return _stepType; }
			set
			{
				if (value == _stepType) return;
				_stepType = value;
				OnPropertyChanged("StepType");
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

		/// <summary>
		/// _newStepID and _stepID are separate fields; setting NewStepID leaves StepID as it was.
		/// </summary>
		private string _newStepID;
		public string NewStepID
		{
			get { return _newStepID; }
			set
			{
				if (value == _newStepID) return;
				_newStepID = value;
				OnPropertyChanged("NewStepID");
			}
		}

		#endregion
	}
}
