/// <summary>
/// An item with a damage range and a speed penalty.
/// </summary>
[MoonSharp.Interpreter.MoonSharpUserData]
public class Weapon : Item
{
	public float damageMinimum;
	public float damageMaximum;
	public float speedPenalty;
}
