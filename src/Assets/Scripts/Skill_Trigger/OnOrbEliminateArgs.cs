/// <summary>
/// Event arguments type that holds no data beyond EventArgs.
/// </summary>
public class OnOrbEliminateArgs : System.EventArgs
{
}
