using Integration.Controls;

namespace PLM.IXMEBEX.Utility
{
	/// <summary>
	/// One revision entry held in public fields with no change notification; every string field
	/// starts null.
	/// </summary>
	public class PlmObjectRevision
	{
		public string ObjectType;
		/// <summary>
		/// Starts at -1 rather than the int default of 0.
		/// </summary>
		public int ZZID = -1;
		public string Key;
		public string Revision;
		public string PrevRevision;
		public string ZZSysTime;
		public string EffectiveFrom;
		public string EffectiveTo;
		public string CreatedBy;
		public string UpdatedOn;
	}
}
