/// <summary>
/// How a power-up level's value is measured: seconds or meters.
/// </summary>
public enum UnitType
{
	SECOND,
	METER
}
