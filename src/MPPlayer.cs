/*
 * Per-player state in a multiplayer event: the Photon player, whether it is the local player, its
 * waypoint tracker, and the latest finish flag, time, points and distance.
 */
using UnityStandardAssets.Utility;

public class MPPlayer
{
    public PhotonPlayer pPlayer;
    public bool IsMine;
    public WaypointProgressTracker progressTracker;
    public bool HasLeft;
    public bool Finished;
    public int DriftPoints;
    public float RaceTime;
    public float RaceDistance;

    public MPPlayer(PhotonPlayer pPlayer, bool IsMine, WaypointProgressTracker progressTracker)
    {
        this.pPlayer = pPlayer;
        this.IsMine = IsMine;
        this.progressTracker = progressTracker;
    }
}
