/// <summary>
/// State shared across scenes.
/// </summary>
public class Exchange {
	// The sound bundle's XOR key, taken from the tag of the loading scene's go.
	public static string soundBundleKey;
	public static bool isEffect = true;
	public static bool isBGSound = true;
	// The chosen animal, 1 to 23.
	public static int levelNum = 1;
	// The map's scroll position.
	public static float contentX;
}
