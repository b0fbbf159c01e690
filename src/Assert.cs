using UnityEngine;

/// <summary>
/// Checks for the in-scene self-checks. A failed check is logged as an error; a passed one says
/// nothing.
/// </summary>
public static class Assert {

	public static void AssertTrue(bool condition) {
		if (!condition) {
			Debug.LogError("Assert failed: expected true but was false");
		}
	}

	public static void AssertFalse(bool condition) {
		if (condition) {
			Debug.LogError("Assert failed: expected false but was true");
		}
	}

	public static void AssertEquals(object expected, object actual) {
		if (!Equals(expected, actual)) {
			Debug.LogError("Assert failed: expected " + expected + " but was " + actual);
		}
	}
}
