using Spine;
using Spine.Unity;
using UnityEngine;

public class GameState : MonoBehaviour
{

	public static GameState Instance;

	public enum STATE
	{
		NONE,
		WIN,
		LOSE,
		INBATTLE
	}

	public STATE gamestate;

	void Awake()
	{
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
