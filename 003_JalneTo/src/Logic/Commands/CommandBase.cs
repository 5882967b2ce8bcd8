using JalneTo.Logic.Models;

namespace JalneTo.Logic.Commands
{
    /// <summary>
    /// Base of every command: plain request data, observable like the models.
    /// </summary>
    public abstract class CommandBase : BaseModel
    {
    }
}
