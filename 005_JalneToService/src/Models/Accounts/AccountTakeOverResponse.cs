/*
 * Empty class; it serializes as {} and, under default settings, ignores any JSON keys when read.
 */
namespace JalneTo.Service.Models.Accounts
{
    public class AccountTakeOverResponse 
    {
    }
}
