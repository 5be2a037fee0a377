/// <summary>
/// When a car is spawned over the network, hands the local player's car to GameplayManager and ties
/// another player's car to that player through TagObject.
/// </summary>
public class MPCarHandler : Photon.MonoBehaviour
{
    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (photonView.isMine)
        {
            GameplayManager.Instance.SetPlayerCar(gameObject);
        }
        else
        {
            photonView.owner.TagObject = gameObject;
        }
    }
}
