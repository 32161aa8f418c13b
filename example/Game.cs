// The start: builds the scene in code, then plays it from commands typed one a line.
using System;
using System.Linq;
using UnityEngine;

public static class Game {
	/// <summary>
	/// Engine.Clear runs first because each GameObject created by Place registers itself with the
	/// engine, so a repeated call starts from an empty scene and drops the earlier one. Objects
	/// placed with asset true are templates that Instantiate copies.
	/// </summary>
	public static void BuildScene (float enemyDistance) {
		Engine.Clear ();
		SixenseInput.Connect ();
		// The projectile template sits at the origin with a Rigidbody and a collider of radius
		// 0.1.
		var projectile = Place ("Projectile", null, 0, 0, true);
		var shot = projectile.AddComponent<ProjectileScript> ();
		(shot.FireSound, shot.hitSound) = (Clip ("FireSound"), Clip ("hitSound"));
		projectile.AddComponent<Rigidbody> ();
		projectile.AddComponent<Collider> ().radius = 0.1f;
		// CarrotSword and PeaShooter are templates at the root, not children of the player.
		var keller = Place ("Player", null, 0, 0).AddComponent<Keller> ();
		(keller.CarrotSword, keller.PeaShooter) = (Place ("CarrotSword", null, 0, 0, true), Place ("PeaShooter", null, 0, 0, true));
		// ShotPos is a child of the PeaShooter template, 0.3 ahead of it, so each copy of the
		// PeaShooter carries its own muzzle point.
		var fire = keller.PeaShooter.AddComponent<FireObject> ();
		(fire.projectile, fire.shotPos) = (projectile, Place ("ShotPos", keller.PeaShooter, 0, 0.3f).transform);
		// Each side name is used three ways: "Left Hand" names the object, its upper case "LEFT"
		// parses to SixenseHands.LEFT, and Held finds "Left Hand/WeaponHolder".
		foreach (var (side, x) in new[] { ("Left", -0.3f), ("Right", 0.3f) }) {
			var hand = Place (side + " Hand", keller.gameObject, x, 0.4f);
			hand.AddComponent<newHands> ().Hand = Enum.Parse<SixenseHands> (side.ToUpper ());
			Place ("WeaponHolder", hand, 0, 0);
		}

		var enemy = Place ("Enemy", null, 0, enemyDistance);
		var follow = enemy.AddComponent<enemyFollow> ();
		(follow.player, follow.anim, follow.soundSource) = (keller.transform, enemy.AddComponent<Animator> (), enemy.AddComponent<AudioSource> ());
		(follow.attack, follow.deathAnimation) = (Clip ("attack"), Place ("EnemyDeath", null, 0, 0, true));
		(follow.walkingLeft, follow.walkingRight) = (new[] { Clip ("stepLeft1"), Clip ("stepLeft2") }, new[] { Clip ("stepRight1"), Clip ("stepRight2") });
		// The NavMeshAgent starts disabled, so the engine does not move the enemy until it is
		// enabled.
		enemy.AddComponent<NavMeshAgent> ().enabled = false;
		enemy.AddComponent<Collider> ();
		// The tagged HitBox trigger, with radius 1, sits around the enemy's own collider, whose
		// radius is the default 0.5.
		var trigger = Place ("HitBox", enemy, 0, 0).AddComponent<Collider> ();
		(trigger.gameObject.tag, trigger.radius, trigger.isTrigger) = ("Enemy", 1, true);
	}

	static AudioClip Clip (string name) => new (name, 0.4f);

	/// <summary>
	/// The parent is set before localPosition because the parent setter keeps the world position.
	/// In the other order, a hand placed at x 0.3 under a player at z 10 would end up at world
	/// (0.3, 0, 0) instead of (0.3, 0, 10).
	/// </summary>
	static GameObject Place (string name, GameObject parent, float x, float z, bool asset = false) {
		var g = new GameObject (name) { asset = asset };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, 0, z);
		return g;
	}

	/// <summary>
	/// Words are split on spaces with empty entries dropped. Because the helpers are local
	/// functions, w[1] is only read by verbs that use a side.
	/// </summary>
	public static void Command (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float F (int i) => float.Parse (w[i]);
		newHands Hands () => GameObject.Find (w[1] switch { "left" => "Left Hand", "right" => "Right Hand", _ => throw new FormatException () }).GetComponent<newHands> ();
		SixenseInput.Controller Controller () => SixenseInput.GetController (Hands ().Hand);
		var keller = GameObject.Find ("Player").GetComponent<Keller> ();
		try {
			switch (w[0]) {
			case "wait":
				// The seconds are rounded to whole 0.02 frames; "wait 0.94" runs 47 frames. An
				// enemy that Find no longer returns prints "dead".
				Engine.Run (F (1));
				var anim = GameObject.Find ("Enemy")?.GetComponent<Animator> ();
				Console.WriteLine ($"t={Time.time:F2} enemy {(anim ? $"at {anim.transform.position} Run={anim.GetBool ("Run")} Attack={anim.GetBool ("Attack")}" : "dead")}; left holds {Held ("Left")}; right holds {Held ("Right")}");
				break;
			case "bumper":
				// Bumper(true) marks the press for the next frame, so running exactly one frame
				// before releasing gives one frame with the button down.
				Controller ().Bumper (true);
				Engine.Run (Time.deltaTime);
				Controller ().Bumper (false);
				break;
			// No frame runs here; the printed axes come from the hand's getters straight away.
			case "stick":
				(Controller ().JoystickX, Controller ().JoystickY) = (F (2), F (3));
				Console.WriteLine ($"x {Hands ().Sixense_GetXAxis ()} y {Hands ().Sixense_GetYAxis ()}");
				break;
			case "move":
				// No frame runs here either, so the hand moves only at the next wait.
				Controller ().Position = new Vector3 (F (2), F (3), F (4));
				break;
			// Any other weapon word falls through to the default, and a missing side word raises
			// IndexOutOfRangeException.
			case "arm" when w[1] == "carrot":
				keller.ArmCarrot (w[2]);
				break;
			case "arm" when w[1] == "pea":
				keller.ArmPeaShooter (w[2]);
				break;
			default:
				throw new FormatException ();
			}
		} catch (SystemException e) when (e is FormatException or IndexOutOfRangeException) {
			// Only bad numbers, unknown words and missing words reach this line; other exceptions
			// propagate.
			Console.WriteLine ("usage: wait S | bumper left|right | stick left|right X Y | move left|right X Y Z | arm carrot|pea SIDE");
		}
	}

	/// <summary>
	/// The names of the holder's children are joined with spaces, giving an empty string when the
	/// hand holds nothing.
	/// </summary>
	static string Held (string side) => string.Join (" ", GameObject.Find (side + " Hand/WeaponHolder").transform.Cast<Transform> ().Select (t => t.name));

	static void Main (string[] args) {
		// With no argument, the enemy starts 20 ahead of the player.
		BuildScene (args.Length > 0 ? float.Parse (args[0]) : 20);
		for (string line; (line = Console.ReadLine ()) != null;) Command (line);
	}
}
