namespace ZalviRix.Commons.AFClient.Models
{
    /// <summary>
    /// A task's progress as it is sent to the status receiver.
    /// </summary>
    public class TaskProgressApi
    {
        public int TaskId { get; set; }

        public string Name { get; set; }

        public decimal Progress { get; set; }

        public string RemainingTime { get; set; }

        public string Message { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Set once this copy went to the receiver.
        /// </summary>
        public bool Sent { get; set; }
    }
}
