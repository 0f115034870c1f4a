/// <summary>
/// Plain data for a job: its type, attack growth and bonuses to abilities and hp.
/// </summary>
public class Job
{
	public JobTypes type;
	public float attackGrowth;
	public float strengthBonus;
	public float coordinationBonus;
	public float intelligenceBonus;
	public float creativityBonus;
	public float speedBonus;
	public float fortuneBonus;
	public float charismaBonus;
	public float intuitionBonus;
	public float hpBonus;
}
