using System.Collections.Generic;

public static class CollectionExtensions {
	public static T Random<T>(this List<T> list) {
		// The int Range excludes Count, so every index is valid; an empty list throws.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
