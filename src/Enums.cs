public enum ScreenName
{
    Titlescreen,
    Garage,
    Game
}

/// <summary>
/// In the order of HitContinuePanel's titles.
/// </summary>
public enum FailReasonType
{
    HP,
    Time
}
