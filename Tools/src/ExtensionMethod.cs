namespace Tools.ExtensionMethod
{
    /// <summary>
    /// Extension methods on strings
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Same as Utils.StringToInt
        /// </summary>
        public static int StringToInt(this string x_str)
        {
            return Utils.StringToInt(x_str);
        }
    }
}
