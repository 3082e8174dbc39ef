/// <summary>
/// The target colours of COLOR mode, in the order of PinManager.pinPrefs and of the colour popup's
/// children; each colour pin object is named after its member.
/// </summary>
public enum COLOR_MODE_PIN
{
	RED,
	GREEN,
	BLUE,
	YELLOW
}
