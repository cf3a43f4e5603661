/*
 * Runs a cross-promotion splash that, as soon as it starts, hides the house-ad banner, hands
 * control to the main menu and destroys itself. Its list-building routine walks the shared static
 * banner array, asks an Android plugin whether each app's package is installed, and adds a grid
 * item only for apps that are not installed. Analytics records a screen view each time the object
 * is enabled, which happens before Start.
 */
using UnityEngine;
using System;

public class CrossPromoSplashScript : BaseMenu
{
    public GameObject bannerItemPrefab;
	public Transform grid;


    UITexture[] iconsTextures;

    public Texture[] textures;

    public static BannerModel[] bannerList;

    public GameObject playNow;

    public GameObject HouseAdBanner;
    /// <summary>
    /// Reset in Awake and set to true once the play-now handoff runs.
    /// </summary>
    bool isShown = false;


    void Awake()
    {
        isShown = false;
    }

	// Use this for initialization
	void Start () {

        HouseAdBanner.SetActive(false);
        // Start goes straight to the main menu, so the splash is gone within its first frame.
        PlayNowButtonClicked();
	}

    void OnEnable()
    {
        UniversalAnalytics.LogScreenView("CrossPromoSplash");
    }

    // Update is called once per frame
    void Update()
    {

    }


    void PopulateList()
    {

        for (int i = 0; i < bannerList.Length; i++)
        {

                // Defaults to true, so an entry is skipped whenever the plugin class handle is
                // null.
                bool isInstalled = true;

                AndroidJavaObject currentActivity = null;
                AndroidJavaObject nuttyAds = null;


                try
                {
                    using (AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        currentActivity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
                    }


                    Debug.Log("Check package: " + bannerList[i].packageId);
                    // Check if the app is installed on the device
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.elretec.ads.NuttyAds"))
                    {

                        if (jc != null)
                        {
                            nuttyAds = jc.CallStatic<AndroidJavaObject>("getInstance");

                            if (nuttyAds == null) { Debug.Log("JORDAN: nuttyAds is null"); }
                            isInstalled = nuttyAds.Call<bool>("isApplicationInstalled", currentActivity, bannerList[i].packageId);
                        }
                    }

                    if (!isInstalled)
                    {
                        
                        GameObject bannerObj = Instantiate(bannerItemPrefab) as GameObject;
                        // The item keeps the model so that a click on it can open the model's
                        // target URL.
                        bannerObj.GetComponent<BannerObject>().banner = bannerList[i];
                        bannerObj.GetComponentInChildren<UILabel>().text = bannerList[i].name;
                        bannerObj.GetComponentInChildren<UITexture>().mainTexture = bannerList[i].texture.mainTexture;
                        // Setting transform.parent keeps world scale, so localScale is reset to
                        // one afterwards to keep the item at its prefab size inside the grid.
                        bannerObj.transform.parent = grid;
                        bannerObj.transform.localScale = Vector3.one;
                        
                    }
                    else
                    {
                        Debug.Log("App is already installed" + bannerList[i].name);
                    }
                }
                catch (System.Exception e)
                {
                    // A failure on one entry is logged and the loop moves on to the next app.
                    Debug.LogException(e);
                }
        }
    }

    public void PlayNowButtonClicked()
    {
        isShown = true;
        Debug.Log("Play Now button clicked");
        HouseAdBanner.SetActive(false);
        GameManager.Instance.initialState = GameManager.GameState.MainMenu;
        // The initial state is set before the menu is pushed; the splash then deactivates at once,
        // while Destroy only removes the object at the end of the frame.
        MenuManagerT.Instance.PushMenu(GameManager.GameState.MainMenu);
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);

    }

}
