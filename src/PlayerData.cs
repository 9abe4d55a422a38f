/*
 * Holds one player's setup (control type, AI level, joystick, team, account) and counters for
 * their match results.
 */
using UnityEngine;

public class PlayerData{

	public bool AI;
	public int AILevel;
	public int joystickNum;
	public string joystickId;
	public int team;
	public TeamColor teamColor;
	public Account account;
	public bool playerReady;
	public bool winner;
	public int wins;
	public int losses;
	public int goals;
	public int selfGoals;
	public int checks;
	public int deaths;
	public float holdTime;
	public int interceptions;
	public int assists;
	
	/// <summary>
	/// Team color, account and joystick id are not set here and keep their defaults.
	/// </summary>
	public PlayerData(bool AI_, int AILevel_, int joystickNum_, int team_){
		AI = AI_;
		AILevel = AILevel_;
		joystickNum = joystickNum_;
		team = team_;
		// AI players start ready; human players start not ready.
		playerReady = AI;
		wins = 0;
		losses = 0;
		goals = 0;
		selfGoals = 0;
		checks = 0;
		deaths = 0;
		holdTime = 0;
		interceptions = 0;
		assists = 0;
		winner = false;
	}
}
