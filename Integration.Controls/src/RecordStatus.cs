/*
 * The states a record's RecordStatus can take; a record starts at NoChange, and the saves choose
 * its row by this value.
 */
namespace Integration.Controls
{
    public enum RecordStatus
    {
        Default = 0,
        New,
        Dirty,
        Approved,
        Rejected,
        Deleted,
        Modified,
        Actual,
        NewlyModified,
        Existing,
        ToDelete,
        Unchanged,
        ToUpdate,
        Ignore,
        NotModified,
        NewlyAdded,
        Conflict,
        AddedRecord,
        DeletedRecord,
        NoChange
    }
}
