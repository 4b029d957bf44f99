/// <summary>
/// Delegate for a void callback that receives one PlayerControllerBase.
/// </summary>
public delegate void SetPlayerInit(PlayerControllerBase player);
