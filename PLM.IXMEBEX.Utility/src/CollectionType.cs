namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// Which set a collection holds. The name is stored as text in the TYPE column of the MIG_*
    /// tables, so the names must stay as they are.
    /// </summary>
    public enum CollectionType { Standard, Custom };
}
