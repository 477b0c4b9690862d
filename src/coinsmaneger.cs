/*
 * Mirrors the stored "coins" balance into three text fields every frame, writing initialcoins as
 * the balance the first time no key exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class coinsmaneger : MonoBehaviour {
public int initialcoins;
public static coinsmaneger instance;
public int ini;
public Text check,check1,check2;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		check.text = (getcoin (initialcoins)) + "";
		check1.text = (getcoin (initialcoins)) + "";
		check2.text = (getcoin (initialcoins)) + "";
	}

	public void setcoin(int coin)
	{
		// Zero or negative values are not written.
		if (coin > 0) {
			PlayerPrefs.SetInt ("coins", coin);
		
		
		}

	}

	/// <summary>
	/// The argument is ignored; the result comes from the pref or from initialcoins.
	/// </summary>
	public int getcoin(int coin)
	{
		if (PlayerPrefs.HasKey ("coins")) {
			return PlayerPrefs.GetInt ("coins");

		} 
		else {
			PlayerPrefs.SetInt("coins",initialcoins);
			return initialcoins;
		}


	}
}
