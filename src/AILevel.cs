/// <summary>
/// A Normal opponent is fought best of three, a Boss best of five.
/// </summary>
public enum AILevel
{
    Normal,
    Boss
}
