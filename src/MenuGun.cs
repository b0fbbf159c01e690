using UnityEngine;

/// <summary>
/// The gun beside a menu, fired when a choice is confirmed.
/// </summary>
public class MenuGun : MonoBehaviour
{
	public SoundObject shotSound;

	public void OnShoot()
	{
		shotSound.Play(true);
	}
}
