/// <summary>
/// Five character movement states, from Idle through Walking, Trotting and Running to Jumping.
/// </summary>
public enum CharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
