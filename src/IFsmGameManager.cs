/// <summary>
/// Contract for switching to a state by name, with optional parameters.
/// </summary>
public interface IFsmGameManager
{
    void ChangeState(string _nextName ,  params object[] _parameters);
}
