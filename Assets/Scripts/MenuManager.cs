using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gameplay scene's menus: the level-info panel before play, then the player's controls.
/// </summary>
public class MenuManager : MonoBehaviour {

	public GameObject gameInfoMenu;

	public UILabel gameInfoLabel;

	public List<GameObject> controllers = new List<GameObject>();

	public void ShowGameInfoMenu(int level, int requiredOrbs)
	{
		gameInfoMenu.SetActive(true);
		gameInfoLabel.text = "Level " + level + ": collect " + requiredOrbs + " orbs";
	}

	public void HideGameInfo()
	{
		gameInfoMenu.SetActive(false);
		foreach (GameObject controller in controllers) {
			controller.SetActive(true);
		}
	}
}
