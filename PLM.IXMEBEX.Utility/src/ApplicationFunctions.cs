namespace PLM.IXMEBEX.Utility.FunctionLibrary
{
    /// <summary>
    /// Home of the application's shared helper functions, imported with using static.
    /// </summary>
    public static class ApplicationFunctions
    {
    }
}
