/// <summary>
/// Career fights take the saved level's opponent; QuickGame keeps the scene's.
/// </summary>
public enum GameMode
{
    QuickGame,
    Career
}
