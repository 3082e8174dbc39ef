/// <summary>
/// The kind of item on the lane. PinManager casts 1 + n % 2 and n % 3 to it, and
/// GameModeManager.gameModeNames follows the values.
/// </summary>
public enum GameMode
{
	CLASSIC,
	BOTTLE,
	BULB
}
