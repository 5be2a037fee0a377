/*
 * Shows an event button's progress from saved data: stars light up to the event's stored RaceState
 * value, and the button unlocks when EventID is 0 or the previous event's state is above
 * NotFinished. Runs on each enable and from the inspector's Setup menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventButton : MonoBehaviour {

    public int EventID;
    public GameObject[] Stars;
    public GameObject Lock;

    Button button;

    void OnEnable()
    {
        SetupButton();
    }

    [ContextMenu("Setup")]
    public void SetupButton()
    {
        button = GetComponent<Button>();
        RaceState state = GameData.GetRaceState(EventID);

        for (int i = 0; i < Stars.Length; i++)
        {
            // A stored state whose value is 2 lights Stars[0] and Stars[1] and hides the rest.
            Stars[i].SetActive((int)state > i);
        }

        if (EventID == 0)
        {
            ToggleAvailability(true);
        }
        else
        {
            //событие доступно, если предыдущее пройдено
            ToggleAvailability(GameData.GetRaceState(EventID - 1) > RaceState.NotFinished);
        }
    }

    void ToggleAvailability(bool Available)
    {
        Lock.SetActive(!Available);
        button.interactable = Available;
    }
}
