/// <summary>
/// Base item with a name, registered for Lua scripts as user data.
/// </summary>
[MoonSharp.Interpreter.MoonSharpUserData]
public class Item
{
	public string name;
}
