/// <summary>
/// What a rewarded video shown through AdScheme.ShowVideoAd is for.
/// </summary>
public enum VideoType
{
	UNLOCK_ITEM,
	REVIVAL_OFFER
}
