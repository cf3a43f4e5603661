using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The menus are the scene's BaseMenus, one a state. PushMenu shows a state's menu over the history,
/// hiding the current one unless the new one is a popup; PopMenu shows the one under it again.
/// </summary>
public class MenuManagerT : Singleton<MenuManagerT>
{
	public BaseMenu[] menus;

	private List<BaseMenu> history = new List<BaseMenu>();

	void Start () {
		PushMenu(GameManager.Instance.initialState);
	}

	public void PushMenu(GameManager.GameState state)
	{
		BaseMenu menu = System.Array.Find(menus, m => m != null && m.state == state);
		if (history.Count > 0 && !menu.isPopup) {
			Hide(history[history.Count - 1]);
		}
		history.Add(menu);
		Show(menu);

		// The loading screen leads into play with fresh flags.
		if (state == GameManager.GameState.LoadingScreen) {
			GameManager.Instance.ResetManager();
			Application.LoadLevel("GamePlay");
		}
	}

	public void PopMenu()
	{
		Hide(history[history.Count - 1]);
		history.RemoveAt(history.Count - 1);
		Show(history[history.Count - 1]);
	}

	void Show(BaseMenu menu)
	{
		menu.MenuWillAppear();
		menu.gameObject.SetActive(true);
		menu.MenuDidAppear();
	}

	void Hide(BaseMenu menu)
	{
		menu.MenuWillDisappear();
		menu.gameObject.SetActive(false);
		menu.MenuDidDisappear();
	}
}
