/*
 * Runs the menu's panel navigation and level picker. Start picks the visible panel, using
 * GamePlay.check to jump straight to the level panel after "next", and locks each level button
 * from index 1 up whose "level"+i pref is not 1; button 0 keeps its scene state. levelselection
 * saves the chosen index and loads scene 1. A row of images shows a count by whitening its first
 * entries, stepped by the two arrow listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
public GameObject mainpanel,scenepanel,levelpanel,settingpanel,loadingpanel;
	public Button[] levels;
	public Sprite lockimage;

	public Image[] onimage;
	public Sprite onwhite,onblack;
	// Use this for initialization
	void Start () {

		if (GamePlay.check ==0) {
			mainpanel.SetActive(false);
			levelpanel.SetActive (true);
			GamePlay.check = 1;
		}
		for (int i = 0; i < onimage.Length; i++)
		{
			onimage[i].sprite = onblack;
		}
		
		for (int i = 1; i < levels.Length; i++) {
			if (PlayerPrefs.HasKey ("level" + i)&&PlayerPrefs.GetInt ("level" + i) == 1) {
				levels [i].interactable = true;

			} 
			else 
			{
				levels [i].interactable =false;
				levels [i].image.sprite = lockimage;
			
			}

			}



			
		}


	// Update is called once per frame
	void Update () {
	
	}

	public void BtnName(string btnname)
	{
		if (btnname == "start") {
			scenepanel.SetActive (true);
			mainpanel.SetActive (false);


		}
		if (btnname == "quit") {
			Application.Quit ();
		}
		if (btnname == "snow") {
			levelpanel.SetActive (true);
			scenepanel.SetActive (false);

		}
		if (btnname == "sceneseback") {
			scenepanel.SetActive (false);
			mainpanel.SetActive (true);
		}
		if (btnname == "levelseback") {
			levelpanel.SetActive (false);
			scenepanel.SetActive (true);
		}
		if (btnname == "setting") {
			settingpanel.SetActive (true);
		}
		if (btnname == "settingseback") {
			settingpanel.SetActive (false);
		}




	}
	public void levelselection(int level)
    {
		PlayerPrefs.SetInt ("LEVELSELECTION", level);
		loadingpanel.SetActive (true);
		SceneManager.LoadSceneAsync (1);
    }
	/// <summary>
	/// Returns the lowest index that is not white, which is the count setsprite whitened, or 0 if
	/// all are white.
	/// </summary>
	public int getCurrentActiveSprite()
	{
		for (int i = 0; i < onimage.Length; i++)
		{
			if (onimage[i].sprite != onwhite)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Whitens indices 0 to active-1 and blackens the rest. For example, setsprite(3) whitens
	/// 0, 1 and 2.
	/// </summary>
	public void setsprite(int active)
	{
		for (int i = 0; i < onimage.Length; i++)
		{
			if (i == active)
			{
				for(int j=0; j<active; j++)
				{
					onimage[j].sprite = onwhite;
				}
			}
			if (i >= active)
			{
				onimage[i].sprite = onblack;
			}


		}

	}
	/// <summary>
	/// Adds one white image: from all black, getCurrentActiveSprite gives 0 and setsprite(1)
	/// whitens index 0. It stops once the count is Length-1, so this path never whitens the last
	/// image.
	/// </summary>
	public void rightbtnlistner()
	{
		int active = getCurrentActiveSprite();
		Debug.Log(active);
		if (active!= onimage.Length - 1)
		{
			int setactivesprite = active + 1;
			setsprite(setactivesprite);
		}
	}
	public void leftbtnlistner()
	{
		int active = getCurrentActiveSprite();
		if (active != 0)
		{
			int setactivesprite = active - 1;
			setsprite(setactivesprite);
		}

	}

}
