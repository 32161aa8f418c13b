// A plain stand-in for the Sixense plugin and the Razer Hydra: the start sets the controllers' state.
using UnityEngine;

public enum SixenseHands { UNKNOWN, LEFT, RIGHT }
public enum SixenseButtons { BUMPER }

public static class SixenseInput {
	static Controller[] controllers;
	public static void Connect () => controllers = new[] { null, new Controller (), new Controller () };
	public static Controller GetController (SixenseHands hand) => controllers[(int)hand];

	public class Controller {
		public bool Enabled = true;
		public float JoystickX, JoystickY, Trigger;
		public Vector3 Position;
		bool bumper;
		int downFrame;
		// Pressed between frames: it goes down on the next one.
		public void Bumper (bool down) { if (down && !bumper) downFrame = Time.frameCount + 1; bumper = down; }
		public bool GetButtonDown (SixenseButtons button) => bumper && downFrame == Time.frameCount;
	}
}

public class SixenseObjectController : MonoBehaviour {
	public SixenseHands Hand;
	Vector3 startPosition;
	protected virtual void Start () => startPosition = transform.localPosition;
	protected void Update () { if (SixenseInput.GetController (Hand) is { } controller) UpdateObject (controller); }
	protected virtual void UpdateObject (SixenseInput.Controller controller) => transform.localPosition = startPosition + controller.Position;
}
