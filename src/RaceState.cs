/// <summary>
/// Race results, with NotFinished at zero and Bronze, Silver, Gold rising from one to three.
/// </summary>
public enum RaceState
{
	NotFinished,
	Bronze,
	Silver,
	Gold
}
