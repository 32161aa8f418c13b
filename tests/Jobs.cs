// One test a job on a fresh scene from the start's BuildScene, then the firing rules.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates an instance for each test, so every test gets fresh captured output and a scene
/// whose enemy starts 12 ahead.
/// </summary>
public class Jobs {
	StringWriter output = new ();

	public Jobs () {
		Console.SetOut (output);
		Game.BuildScene (12);
	}

	string Printed => output.ToString ();
	/// <summary>
	/// Splitting yields one more piece than there are occurrences; two shots give three pieces.
	/// PlayClipAtPoint's "sound FireSound at" text matches too.
	/// </summary>
	int Shots => Printed.Split ("sound FireSound").Length - 1;
	static void Do (params string[] lines) => Array.ForEach (lines, Game.Command);
	static GameObject Find (string path) => GameObject.Find (path);
	static SixenseInput.Controller Right => SixenseInput.GetController (SixenseHands.RIGHT);

	[Fact]
	public void KellerArmsBothHandsAtStart () {
		// One frame is enough for each behaviour's Start and first Update to run before the hands
		// are printed.
		Do ("wait 0.02");
		Assert.Contains ("left holds CarrotSword(Clone); right holds PeaShooter(Clone)\n", Printed);
		Assert.NotNull (Find ("PeaShooter(Clone)").GetComponent<FireObject> ());
		Assert.Equal (new Vector3 (), Find ("PeaShooter(Clone)").transform.localPosition);
		Assert.Equal (new Vector3 (), Find ("CarrotSword(Clone)").transform.localPosition);
	}

	[Fact]
	public void ArmingReplacesWhatTheHandHeld () {
		Do ("wait 0.02", "arm carrot right", "arm pea left", "wait 0.02");
		Assert.Contains ("left holds PeaShooter(Clone); right holds CarrotSword(Clone)\n", Printed);
	}

	[Fact]
	public void BumperFiresAPooledProjectileFromTheMuzzle () {
		Do ("wait 1", "bumper right");
		var muzzle = Find ("PeaShooter(Clone)/ShotPos").transform;
		// The expected velocity is (0, 0, 4), since the stub's forward is always +z.
		Assert.Equal (muzzle.forward * 4, Find ("Projectile(Clone)").GetComponent<Rigidbody> ().velocity);
		Assert.Contains ($"sound FireSound at {muzzle.position}", Printed);
	}

	[Fact]
	public void AHitStopsTheEnemyForASecondAndTheProjectileReturnsToThePool () {
		Do ("wait 1", "bumper right");
		var shot = Find ("Projectile(Clone)");
		var agent = Find ("Enemy").GetComponent<NavMeshAgent> ();
		Do ("wait 1.5");
		Assert.True (agent.GetComponent<Animator> ().GetBool ("ReactionRun") && agent.speed == 0);
		Assert.True (!shot.activeSelf && shot.GetComponent<Rigidbody> ().velocity.magnitude == 0);
		Do ("wait 1");
		Assert.False (agent.GetComponent<Animator> ().GetBool ("ReactionRun") || agent.speed == 0);
	}

	[Fact]
	public void TheSecondHitLeavesTheDeathInTheEnemysPlace () {
		// The Transform is taken before the enemy dies because Find skips destroyed objects. Kill
		// leaves a root's position unchanged.
		var enemy = Find ("Enemy").transform;
		Do ("wait 1", "bumper right", "wait 1", "bumper right", "wait 3");
		Assert.Null (Find ("Enemy"));
		Assert.Equal (enemy.position, Find ("EnemyDeath(Clone)").transform.position);
	}

	[Fact]
	public void TheEnemyChasesOnlyWithinReachAndAttacksAtStopDistance () {
		// The rebuild clears the scene but not the captured output, so the checks below search
		// everything printed since construction.
		Game.BuildScene (30);
		Do ("wait 1");
		Assert.Contains ("enemy at (0.00, 0.00, 30.00) Run=False", Printed);
		Find ("Player").transform.position = new Vector3 (0, 0, 10);
		Do ("wait 1", "wait 5");
		// 26.50 equals 30 less one second at the agent's default speed of 3.5.
		Assert.Contains ("enemy at (0.00, 0.00, 26.50) Run=True Attack=False", Printed);
		Assert.Contains ("Playing Left\nsound stepRight", Printed);
		Assert.Contains ("Attack=True", Printed);
		Assert.Contains ("sound attack", Printed);
	}

	[Fact]
	public void TheHandFollowsItsController () {
		Do ("move left 0.1 0.2 0.3", "wait 0.02");
		var hand = Find ("Left Hand");
		var shoulder = hand.GetComponent<newHands> ().shoulderPosition;
		// This equals the place BuildScene gave the left hand.
		Assert.Equal (new Vector3 (-0.3f, 0, 0.4f), shoulder);
		Assert.Equal (shoulder + new Vector3 (0.1f, 0.2f, 0.3f), hand.transform.localPosition);
	}

	[Fact]
	public void TheAxesReadTheirOwnStickAndZeroWhenOff () {
		Do ("stick right 0.5 -1");
		Assert.Contains ("x 0.5 y -1", Printed);
		Assert.Equal (0, Find ("Left Hand").GetComponent<newHands> ().Sixense_GetXAxis ());
		Right.Enabled = false;
		Do ("stick right 0.5 -1");
		Assert.Contains ("x 0 y 0", Printed);
	}

	[Fact]
	public void FiringRules () {
		// The right bumper lands on frame 48 (t=0.96), before the first second, and the left
		// bumper lands on frame 50 (t=1.00), from the hand holding the carrot.
		Do ("wait 0.94", "bumper right", "wait 0.02", "bumper left");
		Assert.Equal (0, Shots); // none before the first second, none from the carrot hand
		// The shots land on frame 51 (t=1.02) and frame 101 (t=2.02). The press on frame 77
		// (t=1.54) comes only 0.52 s after the first shot.
		Do ("bumper right", "wait 0.5", "bumper right", "wait 0.46", "bumper right");
		Assert.Equal (2, Shots); // one a second
		Do ("wait 1");
		// The bumper is never released, and GetButtonDown is true only on the frame after the
		// press.
		Right.Bumper (true);
		Do ("wait 3");
		Assert.Equal (3, Shots); // a held bumper fires once
		// The enemy is placed 500 away, far beyond these shots, and the count keeps the 3 shots
		// from before the rebuild.
		Game.BuildScene (500);
		for (int i = 0; i < 21; i++) Do ("wait 1", "bumper right");
		Assert.Equal (3 + 20, Shots); // all 20 in flight: nothing fires
	}
}
