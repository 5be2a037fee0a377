/// <summary>
/// Pickup character states, with the same five names and order as CharacterState.
/// </summary>
public enum PickupCharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
