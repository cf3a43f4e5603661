/*
 * Base for menu screens that holds their GameState and popup flag; the default back action plays a
 * sound clip and pops the current menu off MenuManagerT.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
    public GameManager.GameState state;
    public bool isPopup;
	
	public virtual void BackBtnPressed()
	{
		SoundManager.Instance.PlaySFXClip (6, false, 1f);
		Singleton<MenuManagerT>.Instance.PopMenu ();
	}

    public void MenuWillAppear() { }
    public void MenuDidAppear() { }
    public void MenuWillDisappear() { }
    public void MenuDidDisappear() { }

}
