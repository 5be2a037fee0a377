/*
 * Keeps this object active only when its EventID matches GameData.SelectedEventID.
 */
using UnityEngine;

public class EventObjectsHolder : MonoBehaviour {

    public int EventID;

	void Awake()
    {
        gameObject.SetActive((EventID == GameData.SelectedEventID));
    }
}
