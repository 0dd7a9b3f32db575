/*
 * Tracks a settable processing status for an owner object given at construction.
 */
namespace AlriLin.Utilities
{
    public class ResultStatus : IResultStatus
    {
        public enum Status
        {
            None,
            Processing,
            Ok,
            Failed
        }

        /// <summary>
        /// Starts at None, the enum default, until SetStatus is called.
        /// </summary>
        private Status _status;

        public ResultStatus(object owner)
        {
            Owner = owner;
        }

        public Status GetStatus()
        {
            return _status;
        }

        public object Owner { get; private set;}

        public void SetStatus(Status status)
        {
            _status = status;
        }
    }
}
