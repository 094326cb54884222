/// <summary>
/// Declares an empty subclass of Landmine that adds no members of its own.
/// </summary>
public class AnimalTrap : Landmine {
}
