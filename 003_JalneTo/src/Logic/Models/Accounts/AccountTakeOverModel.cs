namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// Reply to an account takeover; the server sends nothing in it.
    /// </summary>
    public class AccountTakeOverModel
    {
    }
}
