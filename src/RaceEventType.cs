/// <summary>
/// Race event kinds: three single-player kinds, then three prefixed with mp.
/// </summary>
public enum RaceEventType
{
	TimeAttack,
	Drift,
	Race,
	mpRace,
	mpDrift,
	mpFreeRoam
}
