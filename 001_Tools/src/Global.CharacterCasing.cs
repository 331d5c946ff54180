namespace Tools
{
    public static partial class Global
    {
        /// <summary>
        /// Minimum length given to InputMessage.Show by the callers naming a character casing
        /// </summary>
        public static class CharacterCasing
        {
            /// <summary>
            /// No minimum length
            /// </summary>
            public const int Normal = 0;
        }
    }
}
