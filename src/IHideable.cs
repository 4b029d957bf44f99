/// <summary>
/// Contract with two parameterless callbacks: OnFOVEnter and OnFOVLeave.
/// </summary>
public interface IHideable
{
    void OnFOVEnter();
    void OnFOVLeave();
}
