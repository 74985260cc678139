using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	/// <summary>
	/// Members take the values 0 through 8 in the order listed, so Others is 0; reordering or
	/// inserting members changes these values.
	/// </summary>
	public enum RevisionOperation { Others, Upgrade, Downgrade, CheckIn, CheckOut, UndoCheckIn, UndoCheckOut, Obsolete, Activate };
	/// <summary>
	/// One history entry held in public fields with no change notification.
	/// </summary>
	public class PlmObjectHistory
	{
		public string ObjectType;
		/// <summary>
		/// Starts at -1 rather than the int default of 0.
		/// </summary>
		public int ZZID = -1;
		public string KeyFrom;
		public string RevisionFrom;
		public string KeyTo;
		public string RevisionTo;
		public string CheckedBy;
		public string CheckedDate;
		public string CheckedTime;
		public string BatchGUID;
		/// <summary>
		/// Others is also the enum's zero value, so this initializer sets the same value the field
		/// would get without it.
		/// </summary>
		public RevisionOperation Operation = RevisionOperation.Others;
		public bool DuplicateEntry;
	}
}
