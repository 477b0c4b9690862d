/*
 * Drives a bike-choice screen whose state lives in PlayerPrefs: "coins" holds the balance, "car"+i
 * marks bike i as owned, "vid"+i counts the rewarded videos still needed for bike i, and
 * "selected" is the index the game scene loads. The bike on show is not kept in a field;
 * getCurrentActiveCar derives it from which entry of bikes is active, and setActiveCar changes it.
 * Update re-reads the prefs for the shown bike each frame and rewrites the price, go text, coin
 * icon and video panel, so these follow changes made by Buy, showvid or a reward.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class BikeSelector : MonoBehaviour {
    public GameObject[] bikes;
public Button l,r;
public Text price,totalcoins,speedslide,ctrlslider,accslider,numberofvid;
    /// <summary>
    /// Videos needed per bike index, copied into "vid"+i the first time that bike is shown; bike 0
    /// needs none, so it becomes owned on the first Update.
    /// </summary>
    int[] vid={0,5,5,5,20,25,30,35,45,50};
  string[] bikeprice={"Free","800","1000","1500","200","250","350","400","450","500"};
public GameObject vidpanel;
     string[] SPEED={"200","250","275","300"};
string[] acc = {"250","278","295","310"};
string[] ctrl = {"100","120","150","180"};
/// <summary>
/// Coin cost per bike index used by Buy; bikeprice holds the same amounts as display text.
/// </summary>
int[] bikeprices = { 0, 800, 1000, 1500,200,250,350,400,450,500 };
    int[] numberofvideos = {};
public Animator cam;
public static BikeSelector instance;
public GameObject goText,moneyImage,levelpanel;
bool c=true;

/// <summary>
/// Adds 100 to the stored balance, e.g. 250 becomes 350, or starts it at 100 when no key exists,
/// then refreshes the coin text.
/// </summary>
public void givereward()
    {
        if (PlayerPrefs.HasKey("coins"))
        {
            int value = PlayerPrefs.GetInt("coins");
            value = value + 100;
            PlayerPrefs.SetInt("coins", value);
            

        }
        else
        {
            PlayerPrefs.SetInt("coins",100);

        }
         totalcoins.text = PlayerPrefs.GetInt("coins") + "";
    }
  
    /// <summary>
    /// Start only activates the saved bike, or bike 0 when nothing is selected; if a lower-index
    /// bike were already active, getCurrentActiveCar would return that one instead.
    /// </summary>
    void Start () {
        Time.timeScale = 1; 
        if(PlayerPrefs.HasKey("coins"))
        {
            totalcoins.text = PlayerPrefs.GetInt("coins") + "";
        }

        if (PlayerPrefs.HasKey("selected"))
        {
            bikes[PlayerPrefs.GetInt("selected")].SetActive(true);
             goText.SetActive(true);
            price.text = string.Empty;
            moneyImage.SetActive(false);
            vidpanel.SetActive(false);
            speedslide.text = SPEED[PlayerPrefs.GetInt("selected")];
            ctrlslider.text = ctrl[PlayerPrefs.GetInt("selected")];
            accslider.text = acc[PlayerPrefs.GetInt("selected")];
        }
        else
        {
            bikes[0].SetActive(true);
        speedslide.text = SPEED[0];
        ctrlslider.text = ctrl[0];
        accslider.text = acc[0];
        price.text = bikeprice[0];
        vidpanel.SetActive(true);
        goText.SetActive(false);
        moneyImage.SetActive(true);
        
        
        }
        if (PlayerPrefs.HasKey("vid" + 0))
        {
            numberofvid.text = PlayerPrefs.GetInt("vid" + 0) + "";
        }
        else
        {
            numberofvid.text = vid[0] + "";
            PlayerPrefs.SetInt("vid" + 0, vid[0]);
        }
        


    }
	// Update is called once per frame
	void Update () {
        // r is disabled on the first bike and l on the last, the same bounds that
        // leftButtonListener and RightButtonlistener check.
        int i = getCurrentActiveCar();
        if(i==0)
        {
            r.interactable = false;
        }
        else
        {
            r.interactable = true;
        }
        if(i==bikes.Length-1)
        {
            l.interactable = false;
        }
        else
        {
            l.interactable = true;
        }
        price.text = bikeprice[i];
        if(PlayerPrefs.HasKey("car"+i))
        {
            goText.SetActive(true);
            price.text = string.Empty;
            moneyImage.SetActive(false);
            vidpanel.SetActive(false);
        }
        else
        {
          price.text = bikeprice[i];
        vidpanel.SetActive(true);
        goText.SetActive(false);
        moneyImage.SetActive(true);
        
        

        }
        if (PlayerPrefs.HasKey("vid" + i))
        {
            numberofvid.text = PlayerPrefs.GetInt("vid" + i) + "";
        }
        else
        {
            numberofvid.text = vid[i] + "";
            PlayerPrefs.SetInt("vid" + i, vid[i]);
        }

        // A counter at zero unlocks and selects the shown bike. Trace for bike 0: "vid0" is
        // absent, so it is set to vid[0] = 0, this test passes, "car0" is written and "selected"
        // becomes 0.
        if (PlayerPrefs.GetInt("vid" + i) == 0)
        {
            PlayerPrefs.SetInt("car" + i, 1);
            goText.SetActive(true);
            price.text = string.Empty;
            moneyImage.SetActive(false);
            vidpanel.SetActive(false);
            PlayerPrefs.SetInt("selected", i);
        }
    }


    /// <summary>
    /// While videos remain, asks the rewarded-video script to play, passing the bike index as text;
    /// at zero it grants the bike directly. Nothing happens if the counter key was never written.
    /// </summary>
    public void showvid()
    {
        if (PlayerPrefs.HasKey("vid" + getCurrentActiveCar()))
        {
            if (PlayerPrefs.GetInt("vid" + getCurrentActiveCar()) != 0)
            {
                ShowRewardedVideoScript.instance.ShowRewardedVideo(getCurrentActiveCar() + "");

            }
            else
            {
                PlayerPrefs.SetInt("car" + getCurrentActiveCar(), 1);
                goText.SetActive(true);
                price.text = string.Empty;
                moneyImage.SetActive(false);
                vidpanel.SetActive(false);
                PlayerPrefs.SetInt("selected", getCurrentActiveCar());
            }
        }
    }

    public void leftButtonListener()
    {
        int active = getCurrentActiveCar();
        if (active != 0)
        {
            int setactivecar = active - 1;
            print(PlayerPrefs.GetInt("car" + setactivecar,1));
           setActiveCar(setactivecar);
        }
    }
    public void RightButtonlistener()
    {
        int active = getCurrentActiveCar();
        if (active != bikes.Length - 1)
        {
            int setactivecar = active + 1;
            print(PlayerPrefs.GetInt("car" + setactivecar ,1));
            
           setActiveCar(setactivecar);
        }
    }
    /// <summary>
    /// Returns the lowest index whose bike object is active, or 0 when none is.
    /// </summary>
    public int getCurrentActiveCar()
    {
        for (int i = 0; i < bikes.Length; i++)
        {
            if(bikes[i].activeSelf)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Shows exactly one bike, plays camera animator state "c"+index, and makes it the selection
    /// only if it is owned. Update rewrites the price text every frame anyway.
    /// </summary>
    public void setActiveCar(int activate)
    {
        for (int i = 0; i < bikes.Length; i++)
        {
            if(i==activate)
            {
                bikes[i].SetActive(true);
                cam.Play("c"+i);
            }
            else
            {
                bikes[i].SetActive(false);
            }
        }
        if(PlayerPrefs.HasKey("car"+activate))
        {

            PlayerPrefs.SetInt("selected",activate);
            
            price.text = string.Empty;
            
        }
        
           
        
        speedslide.text = SPEED[activate];
        ctrlslider.text = ctrl[activate];
        accslider.text=acc[activate];

    }

    /// <summary>
    /// Uses goText as the ownership signal: while hidden, the shown bike is bought if the balance
    /// covers bikeprices, e.g. 900 coins buying bike 1 (800) leaves 100, while 500 coins for bike 2
    /// (1000) changes nothing. Once goText is shown, the same button opens the level panel.
    /// </summary>
    public void Buy()
    {
        if (!goText.activeSelf)
        {
            int activecarindex = getCurrentActiveCar();
            print("current car   " + activecarindex + "current coin " + PlayerPrefs.GetInt("coins") + "car p+" + bikeprices[activecarindex]);


            if (PlayerPrefs.GetInt("coins") >= bikeprices[activecarindex])
            {

                print("current car   " + activecarindex + "current coin " + PlayerPrefs.GetInt("coins") + "car p+" + bikeprices[activecarindex]);
                int presenceofcoin = PlayerPrefs.GetInt("coins");
                int purchasedcoin = presenceofcoin - bikeprices[activecarindex];
                PlayerPrefs.SetInt("coins", purchasedcoin);
                totalcoins.text = purchasedcoin + "";
                PlayerPrefs.SetInt("car" + activecarindex, 1);
                goText.SetActive(true);
                price.text = string.Empty;
                moneyImage.SetActive(false);
                vidpanel.SetActive(false);
                PlayerPrefs.SetInt("selected", activecarindex);
            }
        
    }
        else{

            proceed();

    }
}

public void proceed()
{


        
        levelpanel.SetActive(true);
}

    
}
