/*
 * Shows a downloaded banner ad on some launches. Start counts launches in PlayerPrefs and calls
 * getData on qualifying ones. getData posts this game's settings, and WaitForRequest waits for the
 * reply and hands it to Processjson. Processjson stores the reply's link and banner_id and starts
 * loadimage, which downloads the picture into the panel; onCLick then opens the stored link.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class JsonParsing : MonoBehaviour {

	[Tooltip("The Image of banner place.")]
	public Image im;
	[Tooltip("The Image Panel.")]
	public GameObject panel;
	string link;
	[Tooltip("Banner ID for this game comes from Brightlane after send 0 as request.")]
	public int BannerID=0;
	[Tooltip("Screen orientation, 1 for Horizontal OR 2 for Verticle.")]
	public int screenOrientation = 1;
	[Tooltip("Store type, (android) OR (ios).")]
	public string AndroidORiOS="android";
	[Tooltip("Game ID for this game, that's unique int value from Brightlane.")]
	public int GameID = 101;
	[Tooltip("Store ID for app store,(p) PlayStore OR (a) Amazon OR (s) Samsung.")]
	public string store="a";
	void Start () {
		// The first run stores 1 and sends nothing. Later runs add one and fetch when the count is
		// divisible by 4, then reset it to 1, so the 4th launch fetches and after that every 3rd
		// (1→2, 3, 4).
		if(PlayerPrefs.HasKey("SelfAdNo")){
			PlayerPrefs.SetInt("SelfAdNo",	PlayerPrefs.GetInt("SelfAdNo")+1);
			if(PlayerPrefs.GetInt("SelfAdNo")%4==0){
			getData();
			PlayerPrefs.SetInt("SelfAdNo",	1);

			}
		}
		else
		{
			PlayerPrefs.SetInt("SelfAdNo",1);
		}
	}
	public void getData(){
		
		string url= "http://www.banner-portal.example/advertisement_portal/api/androidBanners";
		WWWForm form = new WWWForm();
		form.AddField("key", AndroidORiOS);
		form.AddField("game_id", GameID);
		// recent_banner carries BannerID, which Processjson overwrites with the last reply's
		// banner_id, so each request reports the banner shown before.
		form.AddField("recent_banner", BannerID);
		form.AddField("imageType", screenOrientation);
        form.AddField("banner_type",store);


		
		WWW www = new WWW(url,form);
		StartCoroutine(WaitForRequest(www));
	}
	IEnumerator WaitForRequest(WWW www){
		yield return www;
		if(www.error==null){
		Processjson(www.text);
		}
		else{
			Debug.Log("WWW Error: "+ www.error);
		}
		www.Dispose();
	}
	void Processjson(string jsonString){

		// The reply must contain the keys link, banner_id and image; int.Parse throws a
		// FormatException if banner_id is not numeric.
		JsonData data = JsonMapper.ToObject(jsonString);
		link = data["link"].ToString();
        BannerID= int.Parse( data["banner_id"].ToString() );
        Debug.Log ("JSON Response: " + BannerID);
			StartCoroutine(loadimage( data["image"].ToString()));

	}
	IEnumerator loadimage(string url)
         {
         	
         	// The 4x4 size is only a placeholder, since LoadImageIntoTexture resizes the texture
         	// to the downloaded image.
         	Texture2D tex = new Texture2D(4,4,TextureFormat.DXT1,false);
         	using ( WWW www = new WWW(url)){
         		yield return www;
         		// On a failed download the coroutine stops before the panel is activated and
         		// before any sprite is set.
         		if(www.error!=null){
         			yield break;
         		}
         		Debug.Log("loaded");
				panel.SetActive(true);

         		www.LoadImageIntoTexture(tex);
         		Rect rec = new Rect(0,0,tex.width,tex.height);
         		// A pivot of (0,0) is the sprite's bottom-left corner, and 0.01 is pixels per
         		// world unit.
         		im.sprite = Sprite.Create(tex,rec,new Vector2(0,0),0.01f);
         	}
         }
         public void onCLick(){
         	
         	// link stays null until a server reply has been processed.
         	Application.OpenURL(link);
         }
}
