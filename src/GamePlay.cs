/*
 * Runs one play session: Start activates the bike saved as "selected" and the level saved as
 * "LEVELSELECTION", and a repeating invoke spawns the stars prefab every 2 s. Trigger and
 * collision tags drive the session, changing Time.timeScale for slow motion, boost, fail and
 * finish, adding coins straight to PlayerPrefs and unlocking the next level. Update watches the
 * fail and complete panels and starts one counting animation of the tally. The static check field
 * tells MainMenu to open its level panel after the "next" button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {
public GameObject car,trainmove;
public GameObject companel,failpanel,pausepanel;
	public GameObject []levels,cars;
	public Transform pos;
public GameObject stars;
public GameObject maincam,failcam;
public Text slowtime,highspeed,levelcoin,levelcoin1;
public static GamePlay instance;
	bool normalspeed=true;
    int tally;
    /// <summary>
    /// Cleared when either tally starts, so only one count runs per scene, and only for whichever
    /// panel appears first.
    /// </summary>
    bool tallypending = true;
    public static int check=1;
    public void Awake()
    {
		tally = 0;
        if (instance == null)
        {
            instance = this;
        }

    }
	void Start () {
		Time.timeScale = 1;
		int selected = PlayerPrefs.GetInt ("selected");
        cars[selected].SetActive(true);
		int level = PlayerPrefs.GetInt ("LEVELSELECTION");
		levels [level].SetActive (true);
		InvokeRepeating ("insten", 0, 2);
				
	}

	// Update is called once per frame
	void Update () {
		

        if (failpanel.activeInHierarchy && tallypending)
        {
		
			StartCoroutine (failtally ());
        }
		if (companel.activeInHierarchy && tallypending) {
            StartCoroutine(completetally());
        }
        // While normalspeed is true the bike's speed is forced to 100 each frame. Otherwise time at 1
        // runs at 1.7, so a pause or slowdown holds until it sets 1 again, and speedslow is invoked
        // once a boost; the delay is in scaled time, so 4 s ≈ 2.35 s real.
        if (normalspeed)
        {
            car.GetComponent<RCC_CarControllerV3>().speed = 100;
        }
        else if (Time.timeScale == 1)
        {
            Time.timeScale = 1.7f;
            if (!IsInvoking("speedslow"))
            {
                Invoke("speedslow", 4);
            }
        }
		

    }
	public void OnTriggerEnter(Collider col)
	{
		// Slow motion runs at 0.3 for 2 s of scaled time, about 6.7 s real, before slow restores
		// 1.
		if (col.gameObject.tag == "time") 
        {
			Destroy (col.gameObject);
			audiomaneger.inst.slowa();
			slowtime.text = "SLOW TIME";
			Time.timeScale = 0.3f;
			StartCoroutine (slow ());

		}
		if (col.gameObject.tag == "fail") {
			StartCoroutine (fail ());
		}
		if (col.gameObject.tag == "train") {
			trainmove.SetActive (true);

		}
		if (col.gameObject.tag == "complete") {
			audiomaneger.inst.comp();
            // The end-of-level tally: 1 per coin plus 50 for finishing.
            tally = tally + 50;

            
          
            // Finishing level k writes "level"+(k+1), the key MainMenu reads to unlock button k+1.
            // The 50 bonus coins are saved at once, and the 0.1 time scale makes complete's 0.8 s
            // wait last about 8 s real.
            int level = PlayerPrefs.GetInt("LEVELSELECTION") + 1;
            PlayerPrefs.SetInt("level" + level, 1);
            int value = PlayerPrefs.GetInt("coins");
            value += 50;
            PlayerPrefs.SetInt("coins", value);
            Time.timeScale = 0.1f;
            StartCoroutine(complete());
            audiomaneger.inst.coinfalling();

            
        }
        if (col.gameObject.tag == "speed")
        {
            Destroy(col.gameObject);
            audiomaneger.inst.speed();
            highspeed.text = "HIGH SPEED";
            normalspeed = false;
        }
        if (col.gameObject.tag == "coins")
        {
            audiomaneger.inst.coinsoundplay();
            Destroy(col.gameObject);
            // Each coin is saved immediately, so coins collected before a fail are kept; tally
            // only feeds the displayed count.
            int value = PlayerPrefs.GetInt("coins");
            value = value +1;
            PlayerPrefs.SetInt("coins", value);
            tally = tally + 1;
            Debug.Log(tally);
        }
    }
    /// <summary>
    /// A "fail" hit stops the bike, swaps to the fail camera and lets the struck body move under
    /// physics; fail then waits 2 scaled seconds, about 6.7 s real at 0.3. A "faill" hit opens the
    /// fail panel at once.
    /// </summary>
    public void OnCollisionEnter(Collision co)
    {
        if (co.gameObject.tag == "fail")
        {
            car.GetComponent<RCC_CarControllerV3>().enabled = false;
            car.GetComponent<RCC_CarControllerV3>().speed = 0;
            audiomaneger.inst.faillsound();
            failcam.SetActive(true);
            maincam.SetActive(false);
            Time.timeScale = 0.3f;
            co.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            StartCoroutine(fail());
            
      
        }
        if (co.gameObject.tag == "faill")
        {

            failpanel.SetActive(true);

        }

    }

    IEnumerator slow()
	{
		yield return new WaitForSeconds (2);
		slowtime.text = string.Empty;
		Time.timeScale = 1;
    }

	
	public void insten()
	{
		// Spawns a copy of stars 70 units ahead of pos along world z.
		Vector3 pos1 = pos.position+ new Vector3(0,0,70);
		Instantiate (stars,pos1,Quaternion.identity);
	}
	public void speedslow()
    {
        highspeed.text = string.Empty;
        Time.timeScale = 1;
        normalspeed = true;

    }
    IEnumerator failtally()
    {
        // Counts shown go from 0 to tally, one coin sound per step. Each tiny wait still yields at
        // least one frame.
        tallypending = false;
        for (int i = 0; i <= tally; i++)
        {
            audiomaneger.inst.coinfalling();
            levelcoin.text = i + "";

            yield return new WaitForSeconds(0.001f);


        }

    }
    /// <summary>
    /// Counts into levelcoin1 in 0.01 s steps; complete restores time scale 1 as it opens the
    /// panel, and each step waits at least a frame, so a tally of 53 takes at least 54 frames.
    /// </summary>
    IEnumerator completetally()
    {
        tallypending = false;
        for (int i = 0; i <= tally; i++)
        {
            audiomaneger.inst.coinfalling();
            levelcoin1.text = i + "";

            yield return new WaitForSeconds(0.01f);


        }
    }

    IEnumerator fail()
    {
        yield return new WaitForSeconds(2);
        // An interstitial is shown when one is loaded, otherwise a rewarded video.
        if(ShowInterstitialScript.instance.IsLoaded())   
        {

            ShowInterstitialScript.instance.ShowInterstitialButtonClicked();
        }
        else
        {
            ShowRewardedVideoScript.instance.ShowRewardedVideoButtonClicked();
        }


        failpanel.SetActive(true);
    }
    IEnumerator complete()
    {
        yield return new WaitForSeconds(0.8f);
        ShowRewardedVideoScript.instance.ShowRewardedVideoButtonClicked();

      
        

       companel.SetActive(true);
       Time.timeScale = 1;



    }
    /// <summary>
    /// Pause freezes time at 0 and requests an interstitial; resume restores 1. Restart reloads
    /// scene 1, and home or next load scene 0.
    /// </summary>
    public void BtnArgs(string btnname)
    {
        if (btnname == "pause")
        {
            Time.timeScale = 0;
            ShowInterstitialScript.instance.ShowInterstitialButtonClicked();
            pausepanel.SetActive(true);

        }
        if (btnname == "restart")
        {
            SceneManager.LoadScene(1);


        }
        if (btnname == "resume")
        {
            Time.timeScale = 1;
            pausepanel.SetActive(false);

        }
        if (btnname == "home")
        {

            SceneManager.LoadSceneAsync(0);
        }
        if (btnname == "next")
        {
            check = 0;

            SceneManager.LoadSceneAsync(0);
        }
    }
    
}
