namespace Tools
{
    /// <summary>
    /// Imported by SearchPNinPCBA, no member is used
    /// </summary>
    public static class ExceptionTracker
    {
    }

    /// <summary>
    /// Imported by SearchPNinPCBA, no member is used
    /// </summary>
    public static class BasicFunction
    {
    }
}
