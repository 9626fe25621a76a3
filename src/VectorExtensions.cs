using UnityEngine;

public static class VectorExtensions {
	/// <summary>
	/// Vector3 is a struct, so only the returned copy changes.
	/// </summary>
	public static Vector3 WithY(this Vector3 vector, float y) {
		vector.y = y;
		return vector;
	}
}
