/*
 * Exposes the first awakened GameState through a static Instance, whose STATE is reset to NONE at
 * Start.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public enum STATE
{
	NONE,
	WIN,
	LOSE,
	INBATTLE,
	PLAYING,
	GAMEOVER
}

public class GameState : MonoBehaviour
{

	public static GameState Instance;

	public STATE gamestate;

	void Awake()
	{
		// Later instances return early, so Instance keeps the first one.
		if(Instance != null)
		{
			return;
		}
		Instance = this;
		
	}
	
	// Use this for initialization
	void Start () {
		this.gamestate = STATE.NONE;
	}
}
