/// <summary>
/// The kind of shop item a PlayerInfo stands for.
/// </summary>
public enum PType
{
	HAMMER,
	PLATFORM,
	BALL
}
