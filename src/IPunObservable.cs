/// <summary>
/// Contract for a component that receives a PhotonStream and a PhotonMessageInfo for each
/// serialization pass.
/// </summary>
public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
