using UnityEngine;

/// <summary>
/// Fits the 1280x720 (16:9) design to the screen. The camera shows a fixed height, so only the
/// width changes with the screen's shape.
/// </summary>
public class UIadaptation {
	public static bool IsScreenAbove16_9 {
		get { return Screen.width * 9 > Screen.height * 16; }
	}

	// How much wider than 16:9 the screen is; below 1 on narrower screens.
	public static float ScreenScale_Base16_9 {
		get { return Screen.width * 9f / (Screen.height * 16f); }
	}

	// The design's stretch on each axis.
	public static Vector2 getXY(){
		return new Vector2(ScreenScale_Base16_9, 1f);
	}

	// One stretch for both axes that keeps the design whole on screen.
	public static float getOnly(){
		return System.Math.Min(getXY().x, getXY().y);
	}
}
