namespace JalneTo.Logic.Commands.Account
{
    /// <summary>
    /// Turns paperless billing on or off for one account.
    /// </summary>
    public class EnablePaperlessCommand : CommandBase
    {
        public long AccountId { get; set; }
        public bool Paperless { get; set; }
    }
}
