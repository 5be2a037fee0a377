/// <summary>
/// Sends the local race time or drift points to the other players by RPC, and passes values
/// received from others, with their sender, to GameplayManager.
/// </summary>
public class RpcHandler : Photon.MonoBehaviour
{
    public void SendRaceTime(float time)
    {
        photonView.RPC("ReceiveRaceTime", PhotonTargets.Others, time);
    }

    public void SendDriftPoints(int points)
    {
        photonView.RPC("ReceiveDriftPoints", PhotonTargets.Others, points);
    }

    [PunRPC]
    void ReceiveRaceTime(float time, PhotonMessageInfo info)
    {
        GameplayManager.Instance.UpdateMPPlayerRaceTime(info.sender, time);
    }

    [PunRPC]
    void ReceiveDriftPoints(int points, PhotonMessageInfo info)
    {
        GameplayManager.Instance.UpdateMPPlayerDriftPoints(info.sender, points);
    }
}
