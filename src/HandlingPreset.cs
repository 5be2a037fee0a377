/// <summary>
/// Vehicle handling presets: Stock, Racing, Drift and TimeAttack, numbered zero to three.
/// </summary>
public enum HandlingPreset
{
	Stock,
	Racing,
	Drift,
	TimeAttack
}
