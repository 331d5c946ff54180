namespace Tools
{
    /// <summary>
    /// Members of ManageWorkflow under the names used by its callers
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

        /// <summary>
        /// ChangeStatus with the argument names of the workflow form
        /// </summary>
        /// <param name="x_recipient">Recipient to keep track of in the log</param>
        /// <param name="updateUser">The current user becomes the user of the item (opposite of x_keepUser)</param>
        /// <param name="closePreviousWorkflow">A new log entry is written even if the status is the same (x_force)</param>
        public static bool ChangeStatus(Type x_type, string x_ref, WorkflowStatus x_nextStatus, string x_message,
            string x_recipient, bool updateUser, bool closePreviousWorkflow)
        {
            return ChangeStatus(x_type, x_ref, x_nextStatus, x_message, closePreviousWorkflow, x_recipient, !updateUser);
        }

        /// <summary>
        /// ChangeStatus with the argument names of the workflow form
        /// </summary>
        /// <param name="closePreviousWorkflow">A new log entry is written even if the status is the same (x_force)</param>
        /// <param name="x_additionalComment">Personal comment to keep in the log</param>
        public static bool ChangeStatus(Type x_type, string x_ref, WorkflowStatus x_nextStatus, string x_message,
            bool closePreviousWorkflow, string x_recipient, string x_additionalComment)
        {
            return ChangeStatus(x_type, x_ref, x_nextStatus, x_message, closePreviousWorkflow, x_recipient, false, x_additionalComment);
        }

        /// <summary>
        /// ChangeStatusAllMPNsAndCase with the argument names of the workflow form
        /// </summary>
        /// <param name="closePreviousWorkflow">Only the MPNs not forbidden and with a datasheet are changed (x_discardForbiddenOrEmptyPdf)</param>
        public static string ChangeStatusAllMPNsAndCase(string x_pn, WorkflowStatus x_previous, WorkflowStatus x_new, string x_recipient,
            string x_addedMessage, bool x_force, bool closePreviousWorkflow)
        {
            return ChangeStatusAllMPNsAndCase(x_pn, x_previous, x_new, x_recipient, x_addedMessage, x_force, closePreviousWorkflow, false);
        }
    }
}
