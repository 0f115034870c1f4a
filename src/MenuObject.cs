/*
 * One menu's data: name, items, special type, a script flag, previous menu.
 */
using System.Collections.Generic;

public class MenuObject
{
	public string MenuName;
	public List<MenuItems> MenuItems;
	public SpecialMenuTypes specialType;
	public bool NoScript;
	public string PreviousMenu;
}
