/// <summary>
/// The mode the player picked, stored as an int under GameModeManager.FINAL_GAME_MODE. An unset key
/// reads 0, which is CLASSIC; NONE and DEFAULT share that value as the plain lane mode PinManager
/// sets and Hammer tests. SHUFFLE is 7, the value Manager keeps under "modePrefab".
/// </summary>
public enum FinalGameMode
{
	CLASSIC = 0,
	MIX,
	TIME,
	VANISH,
	BOTTLE,
	BULB,
	COLOR,
	SHUFFLE,
	NONE = 0,
	DEFAULT = 0
}
