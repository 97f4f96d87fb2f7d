/// <summary>
/// Lists video event kinds; None is value zero, so it is the default.
/// </summary>
public enum VideoEvent
{
    None,
    EarnCoin,
    ContinueGame,
    NewColorCar
}
