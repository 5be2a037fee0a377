using UnityEngine;

public class DriftManager : MonoBehaviour
{
    public static DriftManager Instance;

    public float DriftPoints;
    public bool DoDrifting = true;

    Transform car;
    float sendTimer;
    bool online;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        online = GameData.GetCurrentEvent().eventType == RaceEventType.mpDrift;
    }

    void Update()
    {
        if (!GameData.RaceStarted || !DoDrifting)
            return;

        // The player's car is looked up once it exists, not searched for every frame.
        if (car == null)
            car = GameData.GetPlayerCar();
        if (car == null)
            return;

        // A slide counts above 5 m/s with the car 10 to 100 degrees off its velocity.
        Vector3 velocity = car.GetComponent<Rigidbody>().velocity;
        float angle = Vector3.Angle(velocity, car.forward);
        if (velocity.magnitude > 5 && angle > 10 && angle < 100)
        {
            DriftPoints += velocity.magnitude * angle / 10 * Time.deltaTime;
        }

        sendTimer += Time.deltaTime;
        if (online && sendTimer >= 1 && GameplayManager.Instance.rpcHandler != null)
        {
            sendTimer = 0;
            GameplayManager.Instance.rpcHandler.SendDriftPoints((int)DriftPoints);
        }
    }
}
