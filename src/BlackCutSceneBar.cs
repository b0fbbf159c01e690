/*
 * Adds nothing to ITweenMoveObject, so the bar behaves exactly as its base class.
 */
using UnityEngine;

public class BlackCutSceneBar : ITweenMoveObject {
		
}
