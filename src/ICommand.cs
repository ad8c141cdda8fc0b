/// <summary>
/// Pairs an authorization check that returns bool with a parameterless Execute method.
/// </summary>
public interface ICommand
{
    bool IsAuthorized();
    void Execute();
}
