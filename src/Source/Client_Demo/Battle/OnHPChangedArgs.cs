/// <summary>
/// An EventArgs subclass with no members, so handlers receive no extra data.
/// </summary>
public class OnHPChangedArgs : System.EventArgs
{
}
