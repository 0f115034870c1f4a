/*
 * Data for one menu entry: label, action, target menu, state and condition.
 */
using System;

public class MenuItems
{
	public string name;
	public string function;
	public MenuActiveType active;
	public Action itemAction;
	public string changeToMenu;
	public object itemObject;
	public SpecialMenuCondition specialCondition;
}
