/*
 * Holds one route step record as five string properties. Each setter stores the value in its
 * private field and then calls OnPropertyChanged with the property's name, but returns early when
 * the new value equals the stored one.
 */
using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	public class MigEORouteStep : BasePropertyChanged
	{
		#region Properties

		private string _eoID;
		public string EOID
		{
			get { return _eoID; }
			set
			{
				// The fields start null, so a first assignment of null makes no call, while a
				// first assignment of "" does because null and "" are not equal under string ==.
				if (value == _eoID) return;
				_eoID = value;
				// The name is a plain string literal that the compiler does not check, so renaming
				// the property without editing it leaves the two out of step.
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
