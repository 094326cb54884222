/// <summary>
/// Serializable pair of an orb count and an array of rates.
/// </summary>
[System.Serializable]
public class AIChanegeRound
{
	public uint RemainOrb;
	public uint[] Rate;
}
