using PLM.IXMEBEX.Utility;

namespace PLM.IXMEBEX.Analyzer.DataModel
{
	/// <summary>
	/// A value of a modified list type that differs from the standard baseline: Differs is
	/// Modified, Newly Added or Missing, and Comments holds the standard description.
	/// </summary>
	public class ListTypeDetails : SourceListValue
	{
	}
}
