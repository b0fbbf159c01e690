using UnityEngine;

/// <summary>
/// Rumbles the controller. The stand-in has no pad to drive, so the strength is only held here.
/// </summary>
public class ControllerRumbleComponent : MonoBehaviour
{
	/// <summary>
	/// The rumble's strength now, 0 when still.
	/// </summary>
	public float strength { get; private set; }

	/// <summary>
	/// Without arguments, a short light rumble, as on a hit.
	/// </summary>
	public void DoVibrate(float time = 0.2f, float strength = 0.5f)
	{
		this.strength = strength;
		CancelInvoke("StopVibrate");
		Invoke("StopVibrate", time);
	}

	private void StopVibrate()
	{
		strength = 0;
	}

	/// <summary>
	/// True when a joystick named as an Xbox controller is connected; prompts then show its buttons.
	/// </summary>
	public static bool IsXboxControllerPluggedIn()
	{
		foreach (string joystickName in Input.GetJoystickNames())
		{
			if (joystickName.ToUpper().Contains("XBOX"))
			{
				return true;
			}
		}
		return false;
	}
}
