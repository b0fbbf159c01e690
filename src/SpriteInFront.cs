using UnityEngine;

/// <summary>
/// A sprite on the body that stays in front of it. Turning left rotates the body half round, which
/// would put the sprite behind, so its local z is mirrored with the way the body faces.
/// </summary>
public class SpriteInFront : MonoBehaviour {

	private float frontZ;

	private void Awake () {
		frontZ = transform.localPosition.z;
	}

	/// <summary>
	/// The direction is that of Direction: 1 right, -1 left.
	/// </summary>
	public void OnTurn (int direction) {
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, frontZ * direction);
	}
}
