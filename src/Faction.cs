/// <summary>
/// The sides a unit can belong to; rockets only hit units of another side.
/// </summary>
public enum Faction
{
    Enemy, Player, Neutral,
}
