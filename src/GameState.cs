/*
 * Six game phases, running from awake and start through reward, stop and end.
 */
using UnityEngine;

public enum GameState
{
	GameAwake,
	GameStart,
	GameUpdate,
	GameReward,
	GameStop,
	GameEnd
}
