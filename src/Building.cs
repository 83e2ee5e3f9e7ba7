/// <summary>
/// A Unit subtype that adds no behaviour of its own.
/// </summary>
public class Building : Unit
{
}
