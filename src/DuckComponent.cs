using UnityEngine;

/// <summary>
/// Whether a body is ducked, its speed then, and the points knives, dynamite and shotgun shots leave
/// from, lower while ducked.
/// </summary>
public class DuckComponent : MonoBehaviour {

	public float duckMoveSpeed = 2;

	public Transform knifeThrowTransform;
	public Transform duckKnifeThrowTransform;
	public Transform dynamiteThrowTransform;
	public Transform duckDynamiteThrowTransform;
	public Transform shotGunShootTransform;
	public Transform duckShotGunShootTransform;

	private bool isDucking;

	public void OnDuck () {
		isDucking = true;
	}

	public void OnDuckingDone () {
		isDucking = false;
	}

	public bool IsDucking () {
		return isDucking;
	}

	public Transform GetKnifeThrowTransform () {
		return isDucking ? duckKnifeThrowTransform : knifeThrowTransform;
	}

	public Transform GetDynamiteThrowTransform () {
		return isDucking ? duckDynamiteThrowTransform : dynamiteThrowTransform;
	}

	public Transform GetShotGunShootTransform () {
		return isDucking ? duckShotGunShootTransform : shotGunShootTransform;
	}
}
