/*
 * Serializable record of a player name, game mode number, drift points and race time.
 */
using System;

[Serializable]
public struct Score
{
	public string playerName;

	public int GameMode;

	public int DriftPoints;

	public float RaceTime;
}
