/*
 * Steps AudioListener.volume through five levels indexed 0 to 4 and swaps the sprites in btnsArr
 * between white and black to show the level. The index is saved under the PlayerPrefs key
 * "curVol". Start restores the saved level or defaults to 4 (full volume), and DownBtn and UpBtn
 * each move one step and save the result.
 */
using UnityEngine.UI;
using UnityEngine;

public class VolumeController : MonoBehaviour
{
    /// <summary>
    /// Needs at least five entries, because indexes 0 to 4 are used.
    /// </summary>
    public Image[] btnsArr;
    /// <summary>
    /// Level 0 to 4, mapped to volumes 0, 0.4, 0.6, 0.8 and 1 by Start and the buttons.
    /// </summary>
    private int curIndex;
    public Sprite whiteImg, blackImag;

    void Start()
    {
        if(PlayerPrefs.HasKey("curVol"))
        {
            curIndex = PlayerPrefs.GetInt("curVol");
            // Whitens every button up to and including the saved index; for example, 2 whitens
            // entries 0, 1 and 2.
            for(int i=0;i<=curIndex;i++)
            {
                btnsArr[i].sprite = whiteImg;
            }
            if (PlayerPrefs.GetInt("curVol") == 4)
            {
                AudioListener.volume = 1f;

            }
            else if(PlayerPrefs.GetInt("curVol") == 3)
            {
                AudioListener.volume = 0.8f;

            }
            else if (PlayerPrefs.GetInt("curVol") == 2)
            {
                AudioListener.volume = 0.6f;
            }
            else if (PlayerPrefs.GetInt("curVol") == 1)
            {
                AudioListener.volume = 0.4f;
            }
            else if (PlayerPrefs.GetInt("curVol") == 0)
            {

                AudioListener.volume = 0f;
            }
            
        }
        else
        {
            // With no saved value, all five buttons are whitened at full volume, and nothing is
            // stored until a button is pressed.
            curIndex = 4;
            AudioListener.volume=1f;
            for (int i=0;i<=curIndex;i++)
            {
                btnsArr[i].sprite = whiteImg;
            }

        }
    }

    public void DownBtn()
    {
        // Only levels 1 to 4 are decremented; at 0 or below the index is held at 0, so further
        // presses stay at the bottom.
        if (curIndex > 0 && curIndex <= 4)
        {
            curIndex--;
        }
        else if (curIndex <= 0)
        {
            curIndex = 0;
        }
        if (curIndex != 0)
        {
            if (curIndex >= 0 && curIndex <= 4)
            {
                // Each step down blackens the button one above the new index; for example, going
                // from 3 to 2 blackens btnsArr[3].
                if(curIndex==3)
                {
                	btnsArr[4].sprite = blackImag;
            		AudioListener.volume = 0.8f;
                }
                else if(curIndex==2)
                {
                	btnsArr[3].sprite = blackImag;
            		AudioListener.volume = 0.6f;
                }
                else if(curIndex==1)
                {
                	btnsArr[2].sprite = blackImag;
            		AudioListener.volume = 0.4f;

                }
                print(curIndex + " down");
            }
        }
        else
        {
            // Reaching 0 blackens btnsArr[1] and mutes.
            curIndex = 0;
            btnsArr[1].sprite = blackImag;
            AudioListener.volume = 0f;
        }
        // Saved after every press, so Start restores the level on the next run.
        PlayerPrefs.SetInt("curVol", curIndex);
    }
    public void UpBtn()
    {
        // From 0, the else branch moves to level 1 at volume 0.2 and whitens btnsArr[1]. From 4,
        // the increment is clamped back to 4.
        if (curIndex != 0)
        {
            if (curIndex <= 4)
            {
                curIndex++;
                if (curIndex >= 5)
                {
                    curIndex = 4;
                }
                for(int i = 0; i < curIndex; i++)
                {
                    btnsArr[curIndex].sprite = whiteImg;
                }
                if(curIndex==4)
                {
                    AudioListener.volume = 1f;
                }
                else if(curIndex==3)
            	{
                	AudioListener.volume = 0.8f;
                }
                else if(curIndex==2)
                {
                	AudioListener.volume = 0.6f;
                }
                else if(curIndex==1)
                {
                	AudioListener.volume = 0.4f;

                }
                print(curIndex + " up");
            }
        }
        else
        {
            AudioListener.volume = 0.2f;
            curIndex++;
            btnsArr[curIndex].sprite = whiteImg;
        }
        PlayerPrefs.SetInt("curVol", curIndex);
    }
}
