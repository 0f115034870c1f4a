/*
 * Holds a creature's stats, body and jobs, and derives combat numbers from them. After the base
 * stats are read from JSON, LoadBodyType loads the body-part tree and sets hp, and SetPrimaryJob
 * adds job bonuses and replaces hp. Parts form a tree through each part's attached list, so
 * lookups that must see every part first flatten it with GetAttachedBodyParts.
 */
using System.Collections.Generic;
using System.Linq;

[MoonSharp.Interpreter.MoonSharpUserData]
public class Actor
{
	public int id;
	public string name;
	public int level = 1;
	public CreatureClass type;
	public RaceTypes race;
	public AIPersonalities personality;
	public GenderType gender;
	public List<BodyPart> body;
	public Job primaryJob;
	public Job secondaryJob;
	public int levelCurrent;
	public bool playable = false;
	public string bodyType;
	public float strength;
	public float strengthCurrent;
	public float coordination;
	public float coordinationCurrent;
	public float intelligence;
	public float intelligenceCurrent;
	public float creativity;
	public float creativityCurrent;
	public float speed;
	public float speedCurrent;
	public float fortune;
	public float fortuneCurrent;
	public float charisma;
	public float charismaCurrent;
	public float size;
	public float sizeCurrent;
	public float intuition;
	public float intuitionCurrent;
	public float hp;
	public float hpCurrent;
	public float naturalArmor;
	public float naturalHP;
	public float naturalHPGrowth;
	public float naturalAttackGrowth;
	public List<AITargetTypes> targetPreference = new List<AITargetTypes>();
	public List<RaceTypes> hatedRaces = new List<RaceTypes>();
	public int team;
	public int teamCurrent;
	public float nextAction;
	public List<Weapon> naturalWeapons;
	public List<JobTypes> availableJobs;
	
	public void LoadBodyType()
	{
		hp = naturalHP;
		hpCurrent = hp;
		body = Main.I.LoadJSON<List<BodyPart>>("/BodyTypes/" + bodyType);
	}

	/// <summary>
	/// Searches only the top-level parts in body; attached parts are not matched.
	/// </summary>
	public List<BodyPart> BodyPartsAtLocation(BodyPartLocation location)
	{
		var bodyParts = from b in body
			where b.location == location
				select b;
		return bodyParts.ToList();
	}

	/// <summary>
	/// Depth-first: the part itself comes first, then everything attached below it, branch by
	/// branch. A null attached list ends that branch.
	/// </summary>
	public List<BodyPart> GetAttachedBodyParts(BodyPart myPart)
	{
		List<BodyPart> bodyParts = new List<BodyPart>();
		bodyParts.Add(myPart);
		if(myPart.attached!=null)
		{
			foreach(BodyPart bp in myPart.attached)
			{
				bodyParts.AddRange(GetAttachedBodyParts(bp));
			}
		}
		return bodyParts;
	}

	/// <summary>
	/// Flattening first makes every part, attached or not, equally likely; body must hold at least
	/// one part.
	/// </summary>
	public BodyPart GetRandomBodyPart()
	{
		List<BodyPart> allParts = new List<BodyPart>();
		foreach(BodyPart b in body)
		{
			allParts.AddRange(GetAttachedBodyParts(b));
		}
		return allParts[UnityEngine.Random.Range(0,allParts.Count)];
	}

	/// <summary>
	/// The code goes through Encounter.GetBodyPartLocation (4 gives Left), then a random match is
	/// taken from the flattened tree; with no match any random part is returned instead.
	/// </summary>
	public BodyPart BodyPartsAtLocationFromInt(int location)
	{
		BodyPartLocation myLocation = Encounter.GetBodyPartLocation(location);
		List<BodyPart> allParts = new List<BodyPart>();
		foreach(BodyPart part in body)
		{
			allParts.AddRange(GetAttachedBodyParts(part));
		}
		List<BodyPart> bodyParts = (from b in allParts
			where b.location == myLocation
				select b).ToList();
		if (bodyParts.Count == 0)
			return GetRandomBodyPart();
		int index = UnityEngine.Random.Range(0, bodyParts.Count);
		return bodyParts[index];
	}

	public static float GetAbilityBonus(float abilityScore)
	{
		// The score is truncated before integer division: 15.8 becomes 15, 15/2 is 7, giving 2; a
		// score of 9 gives -1.
		return (int)abilityScore / 2 - 5;
	}

	public static float GetSpeedBonus (float speed)
	{
		return speed - 3;
	}

	public static float GetSizeBonus (float size)
	{
		// Smaller sizes give larger bonuses: 3.5 gives 0, 0.5 gives 4, below 0 gives 8, and 7 or
		// more gives -8.
		if (size < 0)
			return 8;
		else if (size < 1)
			return 4;
		else if (size < 2)
			return 2;
		else if (size < 3)
			return 1;
		else if (size < 4)
			return 0;
		else if (size < 5)
			return -1;
		else if (size < 6)
			return -2;
		else if (size < 7)
			return -4;
		else
			return -8;
	}

	public float GetArmorForPart()
	{
		return 0f;
	}

	public float GetDodge()
	{
		// Coordination 14 with natural armor 2 gives 10 + 2 + 2 = 14.
		return 10f + naturalArmor + GetAbilityBonus(this.coordinationCurrent);
	}

	public float GetAttack()
	{
		if(this.primaryJob.type==JobTypes.None)
			return this.naturalAttackGrowth*this.levelCurrent;
		return this.primaryJob.attackGrowth*this.levelCurrent;
	}

	public float GetAttackBonus()
	{
		return 1f + this.primaryJob.attackGrowth*this.levelCurrent + GetAbilityBonus(this.coordinationCurrent);
	}

	public List<Weapon> GetWeapons()
	{
		return naturalWeapons;
	}

	/// <summary>
	/// Bonuses go to the base scores only, not the Current copies, and a second call stacks them.
	/// hp is replaced by hpBonus, overwriting what LoadBodyType set, so the order of the two calls
	/// decides hp.
	/// </summary>
	public void SetPrimaryJob(Job job)
	{
		this.primaryJob = job;
		this.strength+=job.strengthBonus;
		this.coordination+=job.coordinationBonus;
		this.intelligence+=job.intelligenceBonus;
		this.creativity+=job.creativityBonus;
		this.speed+=job.speedBonus;
		this.fortune+=job.fortuneBonus;
		this.charisma+=job.charismaBonus;
		this.intuition+=job.intuitionBonus;
		this.hp = job.hpBonus;
		this.hpCurrent = hp;
	}
}
