/// <summary>
/// The screens the ad service is told about.
/// </summary>
public enum TableScreenEnum {
	HOME,
	MAP,
	GAME
}
