/*
 * An asset holding the list of all race events.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceEventsHolder : ScriptableObject
{
    public List<RaceEvent> raceEvents;
}
