/*
 * Global game state kept as a persistent singleton. The flags isGamePaused, isGameOver and
 * isGameUp gate the timers, the energy drain and the HUD updates in the other scripts, and
 * ResetManager clears all three. Awake keeps the first object tagged GameManager across scene
 * loads and destroys later duplicates.
 */
using UnityEngine;
using System.Collections.Generic; // For List

public class NavigationManager
{
	
	List<GameManager.GameState> _screens = new List<GameManager.GameState>();// Screen history stack
	
	
}

public class GameManager : Singleton<GameManager> {

    public delegate void OnGameStateChange(GameState g);
	
	public bool isGamePaused = false;
	public bool isGameOver = false;
	public bool isGameUp = false;
	
	public GameState initialState;
	
	public bool isAdShow = true;
	
	//                           0            1             2                       3                4          5
	public enum GameState    {CrossPromoMenu, MainMenu, CharacterSelection,  LevelSelection ,   GamePlay , LoadingScreen };
	
	public event OnGameStateChange GameStateChanged;
	
	public NavigationManager navigationManager = new NavigationManager();
	
	private void HandleGameStateChanged(GameState g)
	{
		
	}
	
	public void ChangeGameStateTo(GameState g)
	{
		GameStateChanged(g);
	}
	
	
	
	void Awake ()
	{
		// The count includes this object, so more than one means another manager already exists.
		if(GameObject.FindGameObjectsWithTag("GameManager").Length > 1)
        {
            Debug.Log("I m in Destorying GameManaher");
			Destroy(this.gameObject);
	
		}
		else
		{
			Debug.Log("I m in retaining GameManaher");

			DontDestroyOnLoad(transform.gameObject);
		}
    }
	
	// Use this for initialization
	void Start () {    
	}
	
	// Update is called once per frame
	void Update () {    
	}

	public void OnDestroy()
	{

		// Marks the Singleton as quitting only when no object tagged GameManager can still be
		// found.
		if (GameObject.FindGameObjectsWithTag ("GameManager").Length < 1) {

						Singleton<GameManager>.applicationIsQuitting = true;			
				}
	}
	
	public void ResetManager()
	{
		isGameOver = false;
		isGamePaused = false;
		isGameUp = false;
	
	}
}
