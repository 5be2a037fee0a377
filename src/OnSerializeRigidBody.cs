/// <summary>
/// Rigidbody serialization choices: only velocity, only angular velocity, or both.
/// </summary>
public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}
