/*
 * Draws a main menu with Unity's immediate-mode GUI and switches it to a quit dialog when Escape
 * is pressed. Start normalises the stored music and sound flags, then loads the textures every
 * button style needs. Update toggles the shared static isQuit flag and turns the menu audio object
 * on or off from the stored music flag. OnGUI reads isQuit each call to pick which screen to draw,
 * and its buttons write the stored preferences that Update reads on the next frame.
 */
using System;
using UnityEngine;

[Serializable]
public class menu : MonoBehaviour
{
	private bool isPause;	
	
	public GUIStyle missionBtn;
	public GUIStyle musicOnText, musicOffText;	
	public GUIStyle texRate, texShare, texApp, texSoundOn, texSoundOff;	

#warning "this is definition of my variable for title that is displayed on the main menu screen."
	public Texture texTitle;
#warning "this is definition of my variable for the background of the quit menu screen."
	public Texture texBGQuit;
#warning "this is definition of my variable for the quit button of the quit menu screen."
	public GUIStyle texQuit;
#warning "this is definition of my variable for the no button of the quit menu screen."
	public GUIStyle texNo;
	/// <summary>
	/// Static, so Update, OnGUI and any other script see one shared value. While it is true, OnGUI
	/// draws the quit dialog instead of the menu.
	/// </summary>
	[NonSerialized]
	public static bool isQuit = false;
	
	public GUISkin mySkin;
	public int playerHealth;
	/// <summary>
	/// Set to true only after the start button has requested scene 1.
	/// </summary>
	[NonSerialized]
	public static bool isPlay;
	
	float SW;
	float SH;
	Rect rectTryMe;
	bool istexTryMe;
	
	/// <summary>
	/// Enabled or disabled each frame by Update to match the stored music preference.
	/// </summary>
	public GameObject MenuAudio;
	
	[NonSerialized]
	public static AndroidJavaClass pluginClass;
	[NonSerialized]
	public static AndroidJavaObject jObject;
    
    public menu()
    {
        this.istexTryMe = true;
    }


    public virtual void Start()
	{
        // Rewrites each flag so that only "True" or "False" is stored. Any value other than
        // "False" becomes "True", so music and sound default to on.
        if (PlayerPrefs.GetString("MusicOn") == "False")
        {
			PlayerPrefs.SetString("MusicOn","False");
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString("MusicOn","True");
			PlayerPrefs.Save();
		}
		//--------------------//
        if (PlayerPrefs.GetString("SoundOn") == "False")
        {
			PlayerPrefs.SetString("SoundOn","False");
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString("SoundOn","True");
			PlayerPrefs.Save();
		}
		//------------------//		
#warning "this is my function that are called first when the game is started like the texture of my main menu screen."
		LoadMyResources();
        // Keeps the device screen from dimming while the menu waits for input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;		
	}


    public virtual void Update()
	{
        // Escape opens the quit dialog and closes it again, because the flag is inverted on each
        // press.
        if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			isQuit =! isQuit;
			if(isQuit)
				Debug.Log("Start here");			
		}
		
		// Checked every frame, so a music toggle in OnGUI takes effect on the next Update.
		if(PlayerPrefs.GetString("MusicOn")=="True")
			MenuAudio.gameObject.SetActive(true);
		
		if(PlayerPrefs.GetString("MusicOn")=="False")
			MenuAudio.gameObject.SetActive(false);
	}

	
    public virtual void OnGUI()
	{	
        // Sizes are read again on every call, so the layout follows resolution or orientation
        // changes.
        SW = Screen.width;
        SH = Screen.height;
        this.rectTryMe = new Rect(0, Screen.height - Screen.height * 0.256f, Screen.height * 0.256f, Screen.height * 0.256f);
		GUI.skin = mySkin;
		#region gui
		if(!isQuit)
		{
            GUI.DrawTexture(new Rect(SW * 0.25f, SH * 0.05f, SW * 0.5f, SH * 0.3f), texTitle);
			if(PlayerPrefs.GetString("MusicOn")=="True")
			{
				// Only one of the two music buttons exists per call: the style shows the current
				// state, and a click stores the opposite state.
				if(GUI.Button(new Rect(SW * 0.21f, SH * 0.56f, SW * 0.27f, SH * 0.13f), string.Empty, musicOnText))
				{ 
					PlayerPrefs.SetString("MusicOn","False");
					PlayerPrefs.Save();				
				}	
			}
			else if(GUI.Button(new Rect(SW * 0.21f, SH * 0.56f, SW * 0.27f, SH * 0.13f), string.Empty, musicOffText))
			{ 
				PlayerPrefs.SetString("MusicOn","True");
				PlayerPrefs.Save();				
			}	
			//--------------------------//
			if(PlayerPrefs.GetString("SoundOn")=="True")
			{
                // The sound button starts at SW minus 0.48 of SW, which is 0.52 of SW. With SW at
                // 1000 it covers x 520 to 790, mirroring the music button at 210 to 480.
                if (GUI.Button(new Rect(SW - (SW * 0.48f), SH * 0.56f, SW * 0.27f, SH * 0.13f), string.Empty, texSoundOn))
				{ 
					PlayerPrefs.SetString("SoundOn","False");
					PlayerPrefs.Save();				
				}
			}
            else if (GUI.Button(new Rect(SW - (SW * 0.48f), SH * 0.56f, SW * 0.27f, SH * 0.13f), string.Empty, texSoundOff))
			{ 
				PlayerPrefs.SetString("SoundOn","True");
				PlayerPrefs.Save();				
			}	
			//--------------------------//			
            if (GUI.Button(new Rect(SW * 0.36f, SH * 0.41f, SW * 0.28f, SH * 0.13f), string.Empty, missionBtn))
            {
				Debug.Log("Start here");

                AdmobVNTIS._hideBanner();
                AdmobVNTIS_Interstitial._showInterstitialImmediately();
				Application.LoadLevel(1);
				isPlay = true;
			}
            // Bottom row: the more button spans 0.05 to 0.32 of the width, share spans 0.36 to
            // 0.63, and rate spans 0.68 to 0.95.
            if (GUI.Button(new Rect(SW * 0.05f, SH * 0.71f, SW * 0.27f, SH * 0.13f), string.Empty, texApp))
				Application.OpenURL("https://play.google.com/store/apps/developer?id=RalteVo+Games");
            if (GUI.Button(new Rect(SW - (SW * 0.32f), SH * 0.71f, SW * 0.27f, SH * 0.13f), string.Empty, texRate))
				Application.OpenURL("market://details?id=com.raltevogames.pak.army.sniper");
            if (GUI.Button(new Rect(SW * 0.36f, SH * 0.71f, SW * 0.27f, SH * 0.13f), string.Empty, texShare))
                SocialNetworks.ShareURL("Pak Army Sniper", "https://play.google.com/store/apps/details?id=com.raltevogames.pak.army.sniper"); 
		}
		#endregion
        else
        {
            // Both dialog buttons sit at 0.6 of the height. The confirm button starts at 0.3 of
            // the width and the other at 0.625.
            GUI.DrawTexture(new Rect(SW * 0.25f, SH * 0.25f, SW * 0.55f, SH * 0.55f), texBGQuit);
            if (GUI.Button(new Rect(SW * 0.3f, SH * 0.3f + SH * 0.3f, SW * 0.13f, SH * 0.13f), string.Empty, texQuit))
                Application.Quit();
            // Clearing the flag returns to the main menu on the next OnGUI call, which gives the
            // same result as pressing Escape again.
            if (GUI.Button(new Rect((SW * 0.3f) + (SW * 0.325f), (SH * 0.3f) + (SH * 0.3f), SW * 0.13f, SH * 0.13f), string.Empty, texNo))
                isQuit = false;  
        }

	}

    #region MyResources
    /// <summary>
    /// Start calls this before any OnGUI draw, so the styles already have backgrounds on the first
    /// frame. Textures load by name from a Resources folder, and each hover state shares its active
    /// texture.
    /// </summary>
    public virtual void LoadMyResources()
    {
		missionBtn.normal.background = (Texture2D)Resources.Load("start");
		missionBtn.hover.background = (Texture2D)Resources.Load("starthover");
		missionBtn.active.background = (Texture2D)Resources.Load("starthover");
		//---------------------------//
		musicOnText.normal.background = (Texture2D)Resources.Load("musicOn");
		musicOffText.normal.background = (Texture2D)Resources.Load("musicOff");
		//---------------------------//		
		texRate.normal.background = (Texture2D)Resources.Load("rate");
		texRate.hover.background = (Texture2D)Resources.Load("rateHover");
		texRate.active.background = (Texture2D)Resources.Load("rateHover");
		//---------------------------//
		texShare.normal.background = (Texture2D)Resources.Load("share");
		texShare.hover.background = (Texture2D)Resources.Load("shareHover");
		texShare.active.background = (Texture2D)Resources.Load("shareHover");
		//---------------------------//
		texApp.normal.background = (Texture2D)Resources.Load("more");
		texApp.hover.background = (Texture2D)Resources.Load("moreHover");
		texApp.active.background = (Texture2D)Resources.Load("moreHover");
		//---------------------------//
		texSoundOn.normal.background = (Texture2D)Resources.Load("soundOn");
		texSoundOff.normal.background = (Texture2D)Resources.Load("soundOff");
		//---------------------------//

		#warning "loading of the main menu screen's texture.(Title)	
		texTitle = (Texture)Resources.Load("title",typeof(Texture));
		//---------------------------//     

		#warning "loading of the quit menu screen's texture.(BG)	
		texBGQuit = (Texture)Resources.Load("quit",typeof(Texture));
		//---------------------------//   

		#warning "loading of the quit menu screen's texture.(Quit-Button)	
		texQuit.normal.background = (Texture2D)Resources.Load("yess");
		//---------------------------//  

		#warning "loading of the quit menu screen's texture.(Quit-Button-Hover)	
		texQuit.hover.background = (Texture2D)Resources.Load("yessHover");
		// The title and quit background loaded above replace whatever textures the inspector had
		// assigned.
		texQuit.active.background = (Texture2D)Resources.Load("yessHover");
		//---------------------------//

		#warning "loading of the quit menu screen's texture.(No-Button)	
		texNo.normal.background = (Texture2D)Resources.Load("noo");
		//---------------------------//

		#warning "loading of the quit menu screen's texture.(No-Button-Hover)	
		texNo.hover.background = (Texture2D)Resources.Load("nooHover");
		texNo.active.background = (Texture2D)Resources.Load("nooHover");
		//---------------------------//      
	}
	#endregion    
}
