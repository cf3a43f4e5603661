/*
 * Defines a cross-promotion banner: a plain model for one promoted app, a clickable item that
 * opens that app's URL, and a component that fills a fixed set of slots. On Start the banner plays
 * its position tween, builds ten models whose icons come from the textures array by index, sorts
 * them by descending priority and calls setContent. setContent can mirror the layout to the bottom
 * of the screen, then fills up to four slots with apps an Android plugin reports as not installed.
 * The models stored in BannerObject by setContent, or by the splash screen, are what a click later
 * reads.
 */
using UnityEngine;
using System.Linq;
using System;


/// <summary>
/// Holds one promoted app; priority decides its display order and texture supplies the icon copied
/// into a slot.
/// </summary>
public class BannerModel
{
    public string targetUrl;
    public string name;
    public string imageUrl;
    public string packageId;
    public int priority;
    public int id;
    public UITexture texture;

    /// <summary>
    /// Strings start empty rather than null and texture starts null, so a default model has no icon
    /// to copy.
    /// </summary>
    public BannerModel()
    {
        targetUrl = string.Empty;
        name = string.Empty;
        imageUrl = string.Empty;
        packageId = string.Empty;
        priority = 0;
        id = 0;
        texture = null;
    }

    public BannerModel(string target, string n, string image, string pack, int pr,int id,UITexture texture)
    {
        targetUrl = target;
        name = n;
        imageUrl = image;
        packageId = pack;
        priority = pr;
        this.id = id;
        this.texture = texture;

    }
}
public class BannerObject : MonoBehaviour
{
    public BannerModel banner;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
     
    }

    /// <summary>
    /// Called by the UI when this item is clicked; nothing happens until a model has been assigned.
    /// </summary>
    void OnClick()
    {
        if (banner != null)
        {

            // Opens the target URL, then logs it as the label of an analytics event with value 0.
            Application.OpenURL(banner.targetUrl);
            UniversalAnalytics.LogEvent("CrossPromo", "MarketURL", banner.targetUrl, 0);
            Debug.Log("banner.name : " + banner.name);

        }

    }

    // Update is called once per frame
    void Update()
    {

    }

}

public class HouseAdBanner : MonoBehaviour {

   

    /// <summary>
    /// When set to bottom, setContent negates the banner's y position and tween end so the top
    /// layout is mirrored downward.
    /// </summary>
    public BannerGravity gravity;
    /// <summary>
    /// Slot objects filled in order by setContent; each needs a BannerObject and a UITexture
    /// component.
    /// </summary>
    public GameObject[] list;
    public BannerModel[] bannerList;
    UITexture[] iconsTextures;

    public Texture[] textures;
    // Use this for initialization
    void Start()
    {
       
        this.gameObject.GetComponent<TweenPosition>().PlayForward();

        // Icons follow textures by index, so textures needs at least ten entries or building the
        // models below throws.
        iconsTextures = new UITexture[textures.Length];

        for (int i = 0; i < textures.Length;i++)
        {
            iconsTextures[i] = new UITexture();
            iconsTextures[i].mainTexture = textures[i];
        }

        // Ids and priorities are independent; only priority affects the order in which slots are
        // filled.
        bannerList = new BannerModel[10];
        bannerList[0] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.giraffesimulator", "Giraffe Simulator 3D", string.Empty, "com.zalridor.giraffesimulator",35, 1, iconsTextures[0]);
        bannerList[1] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.helicopterflightsimulator3d", "Helicopter Flight Simulator 3D", string.Empty, "com.zalridor.helicopterflightsimulator3d",45, 2, iconsTextures[1]);
        bannerList[2] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.fighterjetflightsimulator", "FighterJet Flight Simulator 3D", string.Empty, "com.zalridor.fighterjetflightsimulator",30, 4, iconsTextures[2]);
        bannerList[3] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.pizzadeliverytruck", "Pizza Delivery Truck Simulator", string.Empty, "com.zalridor.pizzadeliverytruck",40, 5, iconsTextures[3]);
        bannerList[4] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.rescue911simulator", "Ambulance Driver - Rescue 911", string.Empty, "com.zalridor.rescue911simulator",25, 6, iconsTextures[4]);
        bannerList[5] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.taxidriving3dparking", "Taxi Driving Simulator 3D", string.Empty, "com.zalridor.taxidriving3dparking",20, 7, iconsTextures[5]);
        bannerList[6] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.monstertruck3d", "Monster Truck Simulator 3D", string.Empty, "com.zalridor.monstertruck3d",15, 8, iconsTextures[6]);
        bannerList[7] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.firefightertruck3d", "Firefighter Truck Simulator 3D", string.Empty, "com.zalridor.firefightertruck3d",10, 9, iconsTextures[7]);
        bannerList[8] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.policecarparking3d", "Crazy Police Arrest Simulator", string.Empty, "com.zalridor.policecarparking3d",5, 10, iconsTextures[8]);
        bannerList[9] = new BannerModel("https://play.google.com/store/apps/details?id=com.zalridor.horsesimulator3d", "Horse Simulator 3D", string.Empty, "com.zalridor.horsesimulator3d",50, 3, iconsTextures[9]);


        // Highest priority first: with priorities 50, 45, 40 and 35 at the top, the models with
        // ids 3, 2, 5 and 1 fill the four slots when none of them is installed.
        bannerList = bannerList.OrderByDescending(x => x.priority).ToArray<BannerModel>();
       
        // setContent fills slots in array order, so it must run after the sort.
        setContent();

    }

    // Update is called once per frame
    void Update()
    {

    }

    void setContent()
    {
        if (gravity == BannerGravity.bottom)
        {
            // Negates y and resets x and z to 0; for example a banner at y 300 moves to y -300.
            gameObject.transform.localPosition = new Vector3(0, -gameObject.transform.localPosition.y, 0);

            // The tween now starts at the mirrored position and ends at the negated original end,
            // so the slide runs mirrored too.
            gameObject.GetComponent<TweenPosition>().from = gameObject.transform.localPosition;
            gameObject.GetComponent<TweenPosition>().to = new Vector3(0, -gameObject.GetComponent<TweenPosition>().to.y, 0);
        }

        Debug.Log("House Ad Banner Initiated");
        try
        {
            // Counts used slots and also indexes list, so slots fill from 0 without gaps while
            // installed apps are skipped.
            int filledSlots = 0;
            for (int i = 0; i < bannerList.Length;i++)
            {
                // At most four games are shown, so list needs at least four slots.
                if (filledSlots >= 4)
                    return;
                // Stays true if the plugin class handle is null, so the app is treated as
                // installed and skipped.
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
                           // Gives the slot the model for clicks and the model's icon texture,
                           // then makes the slot visible.
                           list[filledSlots].gameObject.GetComponent<BannerObject>().banner = bannerList[i];
                        list[filledSlots].gameObject.GetComponent<UITexture>().mainTexture = bannerList[i].texture.mainTexture;
                        list[filledSlots].SetActive(true);
                        filledSlots++;
                    }
                        else
                        {
                            Debug.Log("App is already installed" + bannerList[i].name);
                        }
                }
                catch (System.Exception e)
                {
                    // One failing check is logged and the loop continues with the next app.
                    Debug.LogException(e);
                }
            }
        }
        catch (UnityException e)
        {
            Debug.Log("Java object creation exception:" + e.Message);
        }

    }

   
}
