using UnityEngine;

public static class ColorExtensions {
	public static readonly Color ClearWhite = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// Color is a struct, so only the returned copy changes.
	/// </summary>
	public static Color WithAlpha(this Color color, float alpha) {
		color.a = alpha;
		return color;
	}
}
