/// <summary>
/// Which way a train leaves a track piece: left, right or straight on.
/// </summary>
public enum TurnOption
{
    Left,
    Right,
    Straight
}
