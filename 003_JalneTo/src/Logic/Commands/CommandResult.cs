namespace JalneTo.Logic.Commands
{
    /// <summary>
    /// Outcome of a command: Status tells success; Data carries the reply, Error and ErrorCode the
    /// failure.
    /// </summary>
    public class CommandResult
    {
        public bool Status { get; set; }
        public string Error { get; set; }
        public int ErrorCode { get; set; }
        public object Data { get; set; }
    }
}
