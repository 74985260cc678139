/*
 * Plain data holder for one object with its revisions, its history entries and two flags, kept in
 * public fields without change notification.
 */
using Integration.Controls;
using System.Collections.Generic;

namespace PLM.IXMEBEX.Utility
{
	public class PlmObject
	{
		public string ObjectType;
		public string Key;
		/// <summary>
		/// Both revision lists and the history list are created with each instance, so a new object
		/// has empty lists, not null ones.
		/// </summary>
		public List<PlmObjectRevision> RevisionsListByZZID = new List<PlmObjectRevision>();
		public List<PlmObjectRevision> RevisionsListByZZSysTime = new List<PlmObjectRevision>();
		public List<PlmObjectHistory> HistoryList = new List<PlmObjectHistory>();
		public bool HasIssue;
		public bool HasZZSysTimeIssue;
	}
}
