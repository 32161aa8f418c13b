using UnityEngine;

/// <summary>
/// A controller class for the hands.
/// </summary>
public class newHands : SixenseObjectController
{
	SixenseInput.Controller whichController;
	protected float m_fLastTriggerVal;
	
	public Vector3 shoulderPosition;
	
	// Called once during the object's initialization.
	protected override void Start()
	{
		// Records the starting local position before the base class begins moving the hand.
		shoulderPosition = transform.localPosition;
		base.Start();
	}
	
	// Called each step to handle user input.
	protected override void UpdateObject(SixenseInput.Controller controller)
	{
		if (controller.Enabled)
			UpdateAnimationInput(controller);
		
		base.UpdateObject(controller);
	}
	
	// Gets the hand movement in the X axis.
	public float Sixense_GetXAxis()
	{
		// Sanity check
		if (Hand == SixenseHands.UNKNOWN)
			return 0.0f;
		
		// Grab the current controller.
		SixenseInput.Controller controller = SixenseInput.GetController( this.Hand);
		// A missing or disabled controller reads as a centred stick.
		if (controller != null && controller.Enabled)
			return controller.JoystickX;
		
		return 0.0f;
	}
	
	
	// Gets the hand movement in the Y axis.
	public float Sixense_GetYAxis()
	{
		// Sanity check
		if (Hand == SixenseHands.UNKNOWN)
			return 0.0f;
		
		// Grab the current controller.
		SixenseInput.Controller controller = SixenseInput.GetController( this.Hand);
		if (controller != null && controller.Enabled)
			return controller.JoystickY;
		
		return 0.0f;
		
	}

	
	protected void UpdateAnimationInput (SixenseInput.Controller controller)
	{
		if (controller.GetButtonDown(SixenseButtons.BUMPER)) {
			// Only a hand holding a FireObject weapon fires. GetButtonDown is true only on the
			// press frame, so holding the bumper fires once.
			if (transform.GetComponentInChildren<FireObject>())
			{
				FireObject fireScript = transform.GetComponentInChildren<FireObject>();
				fireScript.fireObject();
				Debug.Log ("should fire");
			}
			Debug.Log ("looking for fireobject");
		}
		float fTriggerVal = controller.Trigger;
		
		// Lerp for smoothing, and set last value.
		fTriggerVal = Mathf.Lerp(m_fLastTriggerVal, fTriggerVal, 0.1f);
		m_fLastTriggerVal = fTriggerVal;
	}
}
