namespace Tools
{
    /// <summary>
    /// Multi-source status of ManageWorkflow, as its callers name it
    /// </summary>
    public static partial class ManageWorkflow
    {
        /// <summary>
        /// Multi-source status of a PN: IDs of the MultiSourceStatus table
        /// </summary>
        public enum MultiSourceStatus
        {
            SingleApproved = 1,
            MultipleApproved = 2,
            AllForbidden = 3,
            Undefined = 4,
            NoAttachedMPN = 5,
            SingleRestricted = 6,
            MultipleRestricted = 7,
            UnusedMPN = 8
        }
    }
}
