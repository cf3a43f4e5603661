/*
 * Level-select entry. It shows the level number and required orbs, shows the lock sprite when the
 * level is above the MaxLevel preference, and on play stores CurrentLevel and opens the loading
 * screen.
 */
using UnityEngine;

public class LevelHUD : MonoBehaviour {

	public LevelController level;

	public UILabel levelNameLabel;

	public UILabel requiredOrbsLabel;
	
	public UI2DSprite lockSprite;

		// Use this for initialization
	void Start () {
		

		levelNameLabel.text = "Level "+level.number;
		requiredOrbsLabel.text = level.requiredOrb +string.Empty;
		int maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
		lockSprite.gameObject.SetActive(true);
		// MaxLevel defaults to 1, so with no saved progress only level 1 is unlocked.
		if (level.number <= maxLevel) {
			lockSprite.gameObject.SetActive(false);
		}
		else if (level.number > maxLevel) {
			lockSprite.gameObject.SetActive(true);
		}
	
	}

	public void PlayButtonPressed(){

		int maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
		// Locked levels ignore the press, which matches the lock sprite set in Start.
		if (level.number > maxLevel) {
			return;
		}
		PlayerPrefs.SetInt("CurrentLevel", level.number);

		SoundManager.Instance.PlaySFXClip (6, false, 1f);
		Singleton<MenuManagerT>.Instance.PushMenu (GameManager.GameState.LoadingScreen);

	}
}
