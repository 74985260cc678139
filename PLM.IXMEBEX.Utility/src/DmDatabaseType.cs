namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// The databases the tool connects to: the standard and the custom legacy database, and the
    /// IXMEBEX application database.
    /// </summary>
    public enum DmDatabaseType { Standard, Custom, IXMEBEX_App };
}
