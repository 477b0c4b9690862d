/*
 * Plays the game's sound effects through one shared AudioSource; the first instance to wake
 * becomes inst, which GamePlay calls. Each method fires a one-shot clip and then sets the source's
 * priority, and some also set its volume.
 */
using UnityEngine;

public class audiomaneger : MonoBehaviour {
public AudioClip slowmotion,speedincreased,coinsound,coinfall,comsound,failsound;
public AudioSource addsource;
public static audiomaneger inst;
    // Use this for initialization
    public void Awake()
    {
        if (inst == null)
        {
            inst = this;
        }
    }
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void slowa()
    {
        addsource.PlayOneShot(slowmotion);
        addsource.priority = 256;
        
    }
    public void speed()
    {
        addsource.PlayOneShot(speedincreased);
        addsource.priority = 256;
        

    }
    /// <summary>
    /// Volume 0.3 stays on the source until comp or faillsound set it back to 1; slowa, speed and
    /// coinfalling leave it as it is.
    /// </summary>
    public void coinsoundplay()
    {
        addsource.PlayOneShot(coinsound);
        addsource.priority = 70;
        addsource.volume = 0.3f;
        

    }
    public void coinfalling()
    {
        addsource.PlayOneShot(coinfall);
        addsource.priority = 125;
        
    }
    public void comp()
    {
        addsource.PlayOneShot(comsound);
        addsource.priority = 256;
         addsource.volume = 1;
        
    }
    public void faillsound()
    {
        addsource.PlayOneShot(failsound);
        addsource.priority = 256;
         addsource.volume = 1;
       
    }


}
