/// <summary>
/// The player's saved settings and progress, written as XML by SavingSystem. A first launch has
/// level 1 playable.
/// </summary>
public class PlayerSettings
{
    public string playerName;
    public bool isMuted;
    public float sFXValue;
    public float bGMValue;
    public int unlockedLevels = 1;
}
