/// <summary>
/// What a price or bank pack is counted in: coins, gems or a video.
/// </summary>
public enum PriceType
{
	COIN,
	GEM,
	VIDEO
}
