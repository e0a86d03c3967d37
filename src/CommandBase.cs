/// <summary>
/// Base Class of Commands acting on an Actor
/// </summary>
public abstract class CommandBase
{
    public abstract void Execute(ActorBase actor);
}
