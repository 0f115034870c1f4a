/*
 * Checks the game's rules directly on Actor, Job, BodyPart and Encounter objects, without the
 * frame loop. The last test loads the Encounter script through Main and calls its GetMyEnemyList.
 * Wolf builds the small body tree that the body-part tests share. Parallel runs are off for the
 * whole assembly because the tests share static state, such as GameObject.scene and the console
 * that GameTests redirects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoonSharp.Interpreter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
	/// <summary>
	/// The tree is body holding head and leg, with the jaw on the head. Only the head (Up) and leg
	/// (LowerLeft) sit on a named side, so nothing is on the right.
	/// </summary>
	static Actor Wolf()
	{
		BodyPart head = new BodyPart { name = "head", location = BodyPartLocation.Up };
		BodyPart jaw = new BodyPart { name = "jaw", location = BodyPartLocation.None };
		head.attached = new List<BodyPart> { jaw };
		BodyPart leg = new BodyPart { name = "leg", location = BodyPartLocation.LowerLeft };
		BodyPart body = new BodyPart { name = "body", attached = new List<BodyPart> { head, leg } };
		return new Actor { name = "Wolf", body = new List<BodyPart> { body } };
	}

	[Fact]
	public void AbilitySpeedAndSizeBonusesChangeAtTheirBandEdges()
	{
		// The checks sit close to band edges: 10.9 still gives 0, while 9 gives -1.
		Assert.Equal(2, Actor.GetAbilityBonus(15));
		Assert.Equal(0, Actor.GetAbilityBonus(10.9f));
		Assert.Equal(-1, Actor.GetAbilityBonus(9));
		Assert.Equal(2, Actor.GetSpeedBonus(5));
		Assert.Equal(0, Actor.GetSpeedBonus(3));
		// Paired by index: below 0 gives 8, 0 and 0.5 give 4, 1 gives 2, 2 up to 2.9 give 1, 3
		// gives 0, then -1, -2 and -4, and 7 or more gives -8.
		float[] sizes = { -0.5f, 0, 0.5f, 1, 2, 2.9f, 3, 4, 5, 6, 7, 20 };
		float[] bonuses = { 8, 4, 4, 2, 1, 1, 0, -1, -2, -4, -8, -8 };
		Assert.Equal(bonuses, sizes.Select(Actor.GetSizeBonus).ToArray());
	}

	[Fact]
	public void DodgeAndAttackComeFromArmorCoordinationAndJob()
	{
		Actor wolf = new Actor { naturalArmor = 2, coordinationCurrent = 14, levelCurrent = 3, naturalAttackGrowth = 2 };
		Assert.Equal(14, wolf.GetDodge());
		wolf.primaryJob = new Job { type = JobTypes.None, attackGrowth = 5 };
		// The expected values fit level times growth: 3 × 2 = 6 from the natural growth while the
		// job type is None, and 3 × 5 = 15 with the Fighter's growth.
		Assert.Equal(6, wolf.GetAttack());
		wolf.primaryJob = new Job { type = JobTypes.Fighter, attackGrowth = 5 };
		Assert.Equal(15, wolf.GetAttack());
		Assert.Equal(1 + 15 + 2, wolf.GetAttackBonus());
	}

	[Fact]
	public void SetPrimaryJobAddsItsBonusesAndRefillsHp()
	{
		Actor human = new Actor { strength = 10, coordination = 10, speed = 4, hp = 3, hpCurrent = 1 };
		Job fighter = new Job { type = JobTypes.Fighter, strengthBonus = 2, coordinationBonus = 1, speedBonus = 1, hpBonus = 20 };
		human.SetPrimaryJob(fighter);
		Assert.Same(fighter, human.primaryJob);
		// Strength 10 + 2 = 12, coordination 11 and speed 5 are added to. hp becomes 20 rather
		// than 3 + 20, and hpCurrent is refilled from 1 to that 20.
		Assert.Equal(new float[] { 12, 11, 5, 20, 20 }, new[] { human.strength, human.coordination, human.speed, human.hp, human.hpCurrent });
	}

	[Fact]
	public void AttachedBodyPartsComeDepthFirst()
	{
		Actor wolf = Wolf();
		// Each part comes before the parts attached to it, so the head's jaw comes before the leg.
		Assert.Equal(new[] { "body", "head", "jaw", "leg" }, wolf.GetAttachedBodyParts(wolf.body[0]).Select(p => p.name));
	}

	[Fact]
	public void BodyPartAtALocationCodeFallsBackToAnyPart()
	{
		Actor wolf = Wolf();
		// Code 8 reaches the head on Up and 1 reaches the leg on LowerLeft.
		Assert.Equal("head", wolf.BodyPartsAtLocationFromInt(8).name);
		Assert.Equal("leg", wolf.BodyPartsAtLocationFromInt(1).name);
		// No part sits on the right: any part of the whole tree may be struck.
		List<string> struck = Enumerable.Range(0, 200).Select(i => wolf.BodyPartsAtLocationFromInt(6).name).Distinct().ToList();
		// Two hundred draws are taken so that each of the four parts turns up.
		Assert.Equal(new[] { "body", "head", "jaw", "leg" }, struck.OrderBy(n => n));
	}

	[Fact]
	public void ModifierKeysMapToBodyPartLocations()
	{
		Modifiers[] keys = { Modifiers.Up, Modifiers.Left, Modifiers.Right, Modifiers.LowerLeft, Modifiers.LowerRight, Modifiers.Down, Modifiers.Shift };
		BodyPartLocation[] locations = { BodyPartLocation.Up, BodyPartLocation.Left, BodyPartLocation.Right, BodyPartLocation.LowerLeft, BodyPartLocation.LowerRight, BodyPartLocation.None, BodyPartLocation.None };
		// Shift and Down both end on None, like a part with no side.
		Assert.Equal(locations, keys.Select(k => Encounter.GetBodyPartLocation(Encounter.GetLocationFromModifier(k))));
	}

	[Fact]
	public void EnemyListLeavesOutTheDeadAndTheOwnTeam()
	{
		Script rules = new Main().LoadAndReturnScript("Encounter");
		UserData.RegisterAssembly(typeof(Actor).Assembly);
		Actor human = new Actor { name = "Human", hpCurrent = 5 };
		Actor ally = new Actor { name = "Ally", hpCurrent = 5 };
		Actor wolf = new Actor { name = "Wolf", team = 1, hpCurrent = 5 };
		Actor deadWolf = new Actor { name = "Dead Wolf", team = 1, hpCurrent = 0 };
		Encounter encounter = new Encounter();
		// Keeps this Encounter's finalizer from clearing Encounter.I after the test is done.
		GC.SuppressFinalize(encounter);
		encounter.actors.AddRange(new[] { human, ally, wolf, deadWolf });
		// The script finds the actors through this global.
		rules.Globals["Encounter"] = encounter;
		List<Actor> enemies = rules.Call(rules.Globals["GetMyEnemyList"], human).ToObject<List<Actor>>();
		// The dead wolf and the ally on the human's own team are left out. From the wolf's side,
		// both living team-0 actors come back in list order.
		Assert.Equal(new[] { wolf }, enemies);
		enemies = rules.Call(rules.Globals["GetMyEnemyList"], wolf).ToObject<List<Actor>>();
		Assert.Equal(new[] { human, ally }, enemies);
	}
}
