/// <summary>
/// One event's settings: type, class, map, laps, drift time, and the bronze, silver and gold
/// thresholds and rewards.
/// </summary>
[System.Serializable]
public class RaceEvent
{
    public int EventID;
    public RaceEventType eventType;
    public VehicleClass vehicleClass;
    public int MapID;
    public int Laps;
    public float DriftTimer;
    public int BronzePts, SilverPts, GoldPts;
    public float BronzeTime, SilverTime, GoldTime;
    public int BronzeReward, SilverReward, GoldReward;
}
