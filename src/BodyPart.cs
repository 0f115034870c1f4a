using System.Collections.Generic;

/// <summary>
/// attached forms a tree that Actor walks recursively. A part listing itself or an ancestor would
/// recurse without end.
/// </summary>
[MoonSharp.Interpreter.MoonSharpUserData]
public class BodyPart
{
	//attributes about the body part in general
	public string name;
	public bool rigid;
	public bool severable;
	public bool canHold;
	public bool canWear;
	public WearTypes wearType;
	public BodyPartLocation location;
	public int bodyPartLocationInt;
	public string material;
	public float hpRatio;
	public bool isFatal;
	//for more complex body parts.
	public List<BodyPart> attached;

	//usedForBalance: determines if the body part is used when balancing.
	public bool usedForBalance;
}
