/// <summary>
/// Adds nothing to Landmine, so it behaves exactly as Landmine does.
/// </summary>
public class PoisonDiceAttack : Landmine {
}
