/// <summary>
/// Encryption choices, where PayloadEncryption is zero and DatagramEncryption is explicitly ten.
/// </summary>
public enum EncryptionMode
{
	PayloadEncryption,
	DatagramEncryption = 10
}
