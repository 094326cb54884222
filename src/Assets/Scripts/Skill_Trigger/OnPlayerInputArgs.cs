/// <summary>
/// Carries no fields; only the type itself marks this event.
/// </summary>
public class OnPlayerInputArgs : System.EventArgs
{
}
