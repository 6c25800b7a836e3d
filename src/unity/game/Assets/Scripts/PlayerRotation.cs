/*
 * Runs the player's first-person shooting controls and draws the HUD each GUI pass: weapon
 * buttons, a touch fire area, ammo labels, a health bar, and the pause and game-over menus. A
 * touch inside the fire area starts the CameraJerk coroutine. CameraJerk spends ammo for the
 * selected weapon, starts checkHit to raycast from the screen centre and react to what was hit,
 * and calls ReloadWeapon when a magazine runs out. changeWeapon hides all three weapon objects and
 * then shows the one named by SelWeapon. Pause state is a static flag shared by Update and OnGUI,
 * and most timing compares whole-second time stamps with Time.time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
[Serializable]
public class PlayerRotation : MonoBehaviour {
	public GameObject prefebFireEffect;
	public GameObject prefebMetal;
	public GameObject prefebWood;
	public GameObject prefebTerrain;
	public GameObject rlRocket;
	public GameObject prefebRLPartical;
	public GameObject gunFireFlamePos;
	public GameObject gunFireFlame;
	/// <summary>
	/// Holds the latest rocket clone made by CameraJerk. checkHit copies it before waiting, so it
	/// destroys the rocket that was current when that shot was fired.
	/// </summary>
	private GameObject prefebRL; 
	public GameObject prefabExplosion;
	public GameObject enemyRegdollPrefab;
	public GameObject enemyFirePos;

	private Vector2 touchDeltaPosition;
	

	public object y;
	public object x;
	[NonSerialized]
	public static float rotationSpeed = 130;
	public float speed = 0.8f; 
	
	public int enemyPower = 2;
	/// <summary>
	/// Hits left per enemy object, seeded from enemyPower on the first hit. With the default of 2,
	/// an enemy dies on its second hit from WEAPON_GUN or WEAPON_TT.
	/// </summary>
	private Dictionary<GameObject, int> enemyPowers = new Dictionary<GameObject, int>();
	/// <summary>
	/// Magazine for WEAPON_GUN, refilled to 30 by ReloadWeapon; DplayerGunBurst below is the
	/// WEAPON_TT magazine, refilled to 8.
	/// </summary>
	public int playerGunBurst = 30;
	public int DplayerGunBurst = 8;
	public int rlGunBurst = 1;
	/// <summary>
	/// Whole-second Time.time value until which WEAPON_GUN is reloading. While Time.time is at or
	/// below it, the sniper button, switching to WEAPON_GUN or WEAPON_TT, and machine-gun firing
	/// are all blocked.
	/// </summary>
	public int timeReload;
	public int DtimeReload;
	/// <summary>
	/// Whole-second time stamp that gates repeat WEAPON_TT shots, rocket shots and the empty-click
	/// sound. Those paths share it, so any one of them can delay the others.
	/// </summary>
	public int DFireTime;
	/// <summary>
	/// Reserve for WEAPON_GUN. Each reload subtracts 30, so the default 90 gives three reloads (90,
	/// 60, 30, 0), and at 0 CameraJerk no longer reloads.
	/// </summary>
	public int countReload = 90;
	/// <summary>
	/// Rockets left. The rocket button only selects WEAPON_RL while this is above zero, and the
	/// label shows it out of 15.
	/// </summary>
	public int counterRL = 2;
	
	public RaycastHit hit;
	public bool isLog = false;
	[NonSerialized]
	public static bool isSnipper = false;
	[NonSerialized]
	public static bool isPause = false;
	public bool isRL = false;
	public bool isReloadSec;
	public bool isReloadDef;
	public bool isReloadRL;
	[NonSerialized]
	public static bool isRocketFire = false;
	public bool istexFire = true;
	/// <summary>
	/// Lets the pause button show its ad once per pause. It is cleared when the ad is shown and set
	/// again by resume, restart or home.
	/// </summary>
	public bool isAdsPause = true;
	
	public Texture snipper;
	public GUIText uiText;
	public PlayerProperties SPlayerProperties;
	public AudioClip ReloadSound;
	public AudioClip FireSound;
	public AudioClip TTFireSound;
	public AudioClip EmptyBurstSound;
	public AudioClip RLFireSound;
	public AudioClip woodSound;
	public AudioClip metalSound;
	public AnimationClip aniFire;
	public AnimationClip aniReload;
	public AnimationClip aniGetHit;
	
	
	
	private float SW;
	private float SH;
	public GUISkin guiSkin;
	public GUIStyle texPause;
	private Texture texFire;
	private Texture texFire1;
	public GUIStyle texSnipper;
	public GUIStyle texRL;
	public GUIStyle texSecGun;
	public GUIStyle texDifGun;
	public Texture targetPointer;
	private Texture clockBG;
	private Texture clockFG;
	public GUIStyle texResume;
	public GUIStyle texRestart;
	public GUIStyle texMenu;
	private Texture texBG;
	public Texture texBGPause;
	public Texture texBGOver;
	public float clockFGMaxWidth;
	public float currentHealth;

	private object startTime;
	private int btnHealthX;
	private int btnHealthY;
	private int btnHealthWidth;
	private int btnHealthHeight;
	
	public GameObject cameraPos;
	public Vector3 cameraVec;
	
	/// <summary>
	/// Ids compared with SelWeapon. Any other value, such as the 0 set on death, matches none, so
	/// changeWeapon then leaves every weapon hidden.
	/// </summary>
	public int WEAPON_TT = 1;
	public int WEAPON_GUN = 2;
	public int WEAPON_RL = 3;
	public int SelWeapon = 1;
	
	/// <summary>
	/// Fire area in touch coordinates, where y grows upward from the bottom of the screen, unlike
	/// GUI rects.
	/// </summary>
	private Rect rectFire;
	
	public CharacterController character;
	public AnimationClip Die;

	public virtual void Start () {
		SW = Screen.width;
		SH = Screen.height;
		SelWeapon = WEAPON_TT;
	
		// At SH 1080 this spans about 108 to 341 pixels up from the bottom. The fire texture,
		// drawn at GUI y SH*0.7, covers about 91 to 324 from the bottom, so the touch area and the
		// image overlap.
		rectFire = new Rect(SW - SH*0.237f, SH - SH*0.9f, SH*0.216f, SH*0.216f);
		cameraVec = cameraPos.transform.position;
		SPlayerProperties.loadPlayerProperties();
		loadResources();
		startTime = 10f;
		// clockFG is loaded by loadResources, so that call must come before this line.
		clockFGMaxWidth = clockFG.width;
		currentHealth = 100;
		
		// HUD sizes scale with screen height so the layout keeps its proportions. guiSkin must
		// hold at least three custom styles.
		btnHealthWidth = (int)(SH*0.332f);
		btnHealthHeight = (int)(SH*0.043f);
		btnHealthX = (int)(SH*0.02f);
		btnHealthY = (int)(SH*0.02f);
		guiSkin.customStyles[0].fontSize = (int)(SH*0.035f);
		guiSkin.customStyles[1].fontSize = (int)(SH*0.055f);
		guiSkin.customStyles[2].fontSize = (int)(SW*0.05f);
		isPause = false;
		isSnipper = false;
	}
	
	/// <summary>
	/// Fills style backgrounds and textures from Resources by asset name. A name with no matching
	/// asset leaves that background or texture null.
	/// </summary>
	public virtual void loadResources () {
		texPause.normal.background = Resources.Load("pause") as Texture2D;
		texPause.hover.background = Resources.Load("pauseH") as Texture2D;
		texPause.active.background = Resources.Load("pauseH") as Texture2D;
		
		texFire = Resources.Load("fire", typeof(Texture)) as Texture;
		texFire1 = Resources.Load("fireh2", typeof(Texture)) as Texture;
		
		texSnipper.normal.background = Resources.Load("aim") as Texture2D;
		texSnipper.hover.background = Resources.Load("aimh") as Texture2D;
        texSnipper.active.background = Resources.Load("aimh") as Texture2D;
		
		texRL.normal.background = Resources.Load("rocket") as Texture2D;
		texRL.hover.background = Resources.Load("rocket2h") as Texture2D;
		texRL.active.background = Resources.Load("rocket2h") as Texture2D;
		
		texSecGun.normal.background = Resources.Load("machine") as Texture2D;
		texSecGun.hover.background = Resources.Load("machineH2") as Texture2D;
		texSecGun.active.background = Resources.Load("machineH2") as Texture2D;
		
		texDifGun.normal.background = Resources.Load("gun") as Texture2D;
		texDifGun.hover.background = Resources.Load("gunh2") as Texture2D;
		texDifGun.active.background = Resources.Load("gunh2") as Texture2D;
		
		targetPointer = Resources.Load("targetPointer", typeof(Texture)) as Texture;
		
		clockBG = Resources.Load("bloodicon", typeof(Texture)) as Texture;
		clockFG = Resources.Load("blood2", typeof(Texture)) as Texture;
		
		texResume.normal.background = Resources.Load("resume") as Texture2D;
		texResume.hover.background = Resources.Load("resumeHover") as Texture2D;
		texResume.active.background = Resources.Load("resumeHover") as Texture2D;
		texRestart.normal.background = Resources.Load("restart") as Texture2D;
		texRestart.hover.background = Resources.Load("restartHover") as Texture2D;
		texRestart.active.background = Resources.Load("restartHover") as Texture2D;
		texMenu.normal.background = Resources.Load("home") as Texture2D;
		texMenu.hover.background = Resources.Load("homeHover") as Texture2D;
		texMenu.active.background = Resources.Load("homeHover") as Texture2D;
		texBGPause = Resources.Load("gamepause", typeof(Texture)) as Texture;
		texBGOver = Resources.Load("gameover", typeof(Texture)) as Texture;
	}
	public virtual void Update () {
		
		Transform mainCamera = GameObject.Find("Main Camera").transform;		
		// Escape sets the shared pause flag. Clearing isAdsPause here means no ad appears for this
		// pause, because the pause button is not drawn while paused.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PlayerRotation.isPause = true;
			
			if(isAdsPause == true)
			{
				Debug.Log("pause here");
				
				isAdsPause = false;
			}
		}
		if(PlayerRotation.isPause == false)
		{
			if(SPlayerProperties.GunMachine.animation.isPlaying == false && SelWeapon == WEAPON_GUN)
			{
				Vector3 curPos = character.transform.position;
				curPos.y = character.transform.position.y;
				character.transform.position = curPos;
			}
			// Setting SelWeapon to 0 hides every weapon. Because isPause is then set, this block
			// stops running, so the ad calls happen once per death.
			if(SPlayerProperties.playerHealth <= 0)
			{
				AdmobVNTIS._showBanner();
				AdmobVNTIS_Interstitial._showInterstitialImmediately();
				Debug.Log("game here");
			
				SelWeapon = 0;
				changeWeapon();
				PlayerRotation.isPause = true;
			}
		}
		
	}
	
	/// <summary>
	/// Unity's immediate-mode GUI calls this for each GUI event. A GUI.Button returns true only on
	/// the event where its click completes, so each button action runs once per click.
	/// </summary>
	public virtual void OnGUI () {
		
		GUI.skin = this.guiSkin;
		
		if(SPlayerProperties.playerHealth <= 0)
		{}
		else
		{
			if(isSnipper == false)
			{
				// The crosshair is skipped in sniper mode because the full-screen scope overlay
				// replaces it.
				GUI.DrawTexture(new Rect(SW/2-targetPointer.width/3.7f,SH/2-targetPointer.height/3.4f,targetPointer.width/2,targetPointer.height/2), targetPointer);
			}
		}
		
		// Game-over panel: restart loads scene index 1 and home loads scene index 0.
		if(SPlayerProperties.playerHealth <= 0)
		{
			GUI.DrawTexture(new Rect(SW*0.3f,SH*0.2f,SW*0.4f,SH*0.6f), texBGOver);
			if (GUI.Button(new Rect(SW*0.375f,SH*0.4f,SW*0.24f,SH*0.12f), string.Empty, texRestart))
			{
				Application.LoadLevel(1);
				
				AdmobVNTIS._hideBanner();
			}
			
			if (GUI.Button(new Rect(SW*0.375f,SH*0.55f,SW*0.24f,SH*0.12f), string.Empty, texMenu))
			{
				
				AdmobVNTIS._showBanner();
				AdmobVNTIS_Interstitial._showInterstitialImmediately();
				Application.LoadLevel(0);
			}
		}
		
		if(isPause == false)
		{
			// Keeps the helicopter's audio in step with the SoundOn preference. A stored value
			// other than "True" or "False" leaves it as it is.
			if(GameObject.Find("Apache(Clone)")&&((AudioSource) GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource))).enabled == false && PlayerPrefs.GetString("SoundOn") == "True")
			((AudioSource) GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource))).enabled = true;
			if(PlayerPrefs.GetString("SoundOn") == "False" && GameObject.Find("Apache(Clone)")) 
			((AudioSource) GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource))).enabled = false;
			
			// Sniper mode narrows the field of view from 40 to 10 degrees and stretches the scope
			// texture over the screen.
			if (isSnipper == true)
			{
				this.camera.fieldOfView = 10;
				GUI.DrawTexture(new Rect(0, 0, SW, SH), snipper, ScaleMode.StretchToFill);
			} 
			else
			{
				this.camera.fieldOfView = 40;
			}
			
			// GUI.Button is evaluated first, so the button is drawn even during a reload. It only
			// toggles the scope and forces WEAPON_GUN once Time.time passes timeReload.
			if (GUI.Button(new Rect(SW - SH*0.146f , SH*0.401f, SH*0.128f, SH*0.128f), string.Empty, texSnipper) && Time.time > timeReload)
			{   
				isSnipper = !isSnipper;
				SelWeapon = WEAPON_GUN;
				changeWeapon();
			} 
			
			// Each touch is tested on its own, so a touch anywhere inside rectFire fires the
			// weapon.
			for (int i = 0;i<Input.touchCount;i++)
			{
				if (rectFire.Contains(Input.GetTouch(i).position) && Input.touchCount>0)
				{
					istexFire = false;
					
					if(SelWeapon == WEAPON_TT)
					{
						if(DtimeReload >= 0 && DplayerGunBurst > 0 && SPlayerProperties.GunTT.animation.isPlaying == false)
						StartCoroutine(CameraJerk());
					}
					
					if(SelWeapon == WEAPON_GUN)
					{ 
						// The muzzle flame is spawned at gunFireFlamePos and removed after 0.1
						// seconds.
						if(Time.time > timeReload && countReload >= 0 && playerGunBurst>0 && SPlayerProperties.GunMachine.animation.isPlaying == false)
						{
							GameObject fireFlame = Instantiate(gunFireFlame, gunFireFlamePos.transform.position,gunFireFlamePos.transform.rotation) as GameObject;
							Destroy (fireFlame, 0.1f);
							
							StartCoroutine(CameraJerk());
						}
						// With an empty magazine the click sound plays at most about once a
						// second. For example, at Time.time 5.3 DFireTime becomes 6.
						if(playerGunBurst <= 0 && Time.time > DFireTime)
						{
							DFireTime = (int)(Time.time+1);
							if(PlayerPrefs.GetString("SoundOn") == "True")
							AudioSource.PlayClipAtPoint(EmptyBurstSound,transform.position);
						} 
					}
					
					if(SelWeapon == WEAPON_RL)
					{
						// With no rockets left the trigger only clicks. Otherwise DFireTime spaces
						// rocket launches to roughly once per second.
						if(counterRL <= 0)
						{
							if(Time.time > DFireTime)
							{
								DFireTime = (int)(Time.time+1);
								if(PlayerPrefs.GetString("SoundOn") == "True")
								AudioSource.PlayClipAtPoint(EmptyBurstSound,transform.position);
							}
						} 
						else
						{
							if(Time.time > DFireTime)
							{
								DFireTime = (int)(Time.time+1);
								StartCoroutine(CameraJerk());
							}
						}
					}
					
				} else {
					istexFire = true;
				}
			}
			// The pressed fire image shows for the pass in which a touch hit the area, then the
			// flag returns to true.
			if (istexFire == false)
			{
				istexFire = true;
				GUI.DrawTexture(new Rect(SW - SH*0.237f - 5, SH*0.7f - 5, SH*0.236f, SH*0.236f), texFire1);
			}
			else
			{
				GUI.DrawTexture(new Rect(SW - SH*0.237f , SH*0.7f, SH*0.216f, SH*0.216f), texFire);
			}
			
			//------------------4RL
			if (GUI.Button(new Rect(SH*0.02f , SH*0.133f, SH*0.23f, SH*0.116f), string.Empty, texRL) && counterRL > 0)
			{   
				SelWeapon = WEAPON_RL;
				changeWeapon();
			}
			GUI.Label (new Rect (SH*0.14f ,SH*0.215f , SH*0.25f, SH*0.25f), counterRL+"/15",this.guiSkin.customStyles[0]);  
			//------------------GUN
			if (GUI.Button(new Rect(SH*0.02f, SH*0.302f, SH*0.23f, SH*0.116f), string.Empty, texSecGun) && Time.time > timeReload)
			{    
				SelWeapon = WEAPON_GUN;
				changeWeapon();
			}
			GUI.Label (new Rect (SH*0.095f, SH*0.385f, SH*0.25f, SH*0.25f), playerGunBurst+"/"+countReload,this.guiSkin.customStyles[0]);
			
			//---------------------3DEF
			if (GUI.Button(new Rect(SH*0.02f, SH*0.472f, SH*0.23f , SH*0.116f), string.Empty, texDifGun) && Time.time > timeReload)
			{
				SelWeapon = WEAPON_TT;
				changeWeapon();
			}
			GUI.Label (new Rect(SH*0.15f, SH*0.555f, SH*0.25f, SH*0.25f), DplayerGunBurst+"/",this.guiSkin.customStyles[0]);
			
			GUI.Label (new Rect(SH*0.205f, SH*0.55f, SH*0.25f, SH*0.25f), "∞", this.guiSkin.customStyles[1]);
		}
		
		//---------------health
		
		float currPercent;
		
		// Health runs up to 1000. At exactly 1000 the bar uses currentHealth out of 100, which
		// checkHit sets to 100 on a pickup. For example, with btnHealthWidth 358, health 500 gives
		// 0.5*358/1.18, about 152 pixels.
		if (SPlayerProperties.playerHealth == 1000)
		{
			currPercent = (currentHealth/100) * btnHealthWidth/1.18f;
		}
		else
		{
			currentHealth = SPlayerProperties.playerHealth;
			currPercent = (currentHealth/1000) * btnHealthWidth/1.18f;
		}
		
		// The bar is drawn before the frame texture, so the frame sits on top of it.
		GUI.DrawTexture(new Rect(SH*0.059f, btnHealthY+btnHealthY*1.8f, currPercent, btnHealthHeight-btnHealthHeight*1.6f), clockFG);
		GUI.DrawTexture(new Rect(btnHealthX, btnHealthY, btnHealthWidth, btnHealthHeight), clockBG);
		
		if(SPlayerProperties.playerHealth <= 0)
		{}
		else
		{
			if(isPause == false)
			{
				// The pause button shows the pause ad only if isAdsPause is still set.
				if (GUI.Button(new Rect(SW - SH*0.119f,SH*0.02f,SH*0.108f, SH*0.108f), string.Empty, texPause))
				{
					isPause = true;
					if(isAdsPause == true)
					{
						Debug.Log("ads here");
						
						isAdsPause = false;
						AdmobVNTIS._showBanner();
						AdmobVNTIS_Interstitial._showInterstitialImmediately();
					}
				}
			}
		}
		
		if(isPause == true)
		{
			if(SPlayerProperties.playerHealth <= 0)
			{}
			else
			{
				// The pause menu only appears while CharacterEnemyAI.isCheckPointsClear is false.
				if(CharacterEnemyAI.isCheckPointsClear == false)
				{
					if(GameObject.Find("Apache(Clone)"))
					((AudioSource) GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource))).enabled = false;
					
					guiSkin.horizontalSlider.fixedWidth = btnHealthWidth;
					guiSkin.horizontalSlider.fixedHeight = btnHealthHeight;
					guiSkin.horizontalSliderThumb.fixedWidth = btnHealthWidth*0.1f;
					guiSkin.horizontalSliderThumb.fixedHeight = btnHealthHeight;
					
					GUI.DrawTexture(new Rect(SW*0.29f,SH*0.18f,SW*0.4f,SH*0.65f), texBGPause);
					if (GUI.Button(new Rect(SW*0.374f,SH*0.35f,SW*0.24f,SH*0.12f), string.Empty, texResume))
					{  
						AdmobVNTIS._hideBanner();
						Debug.Log("resume here");
						      
						isPause = false;
						isAdsPause = true;
					}
					
					if (GUI.Button(new Rect(SW*0.374f,SH*0.5f,SW*0.24f,SH*0.12f), string.Empty, texRestart))
					{   
						AdmobVNTIS._hideBanner();
						Debug.Log("ads here");
						
						isPause = false;
						// isPause is cleared before the load, although Start also resets it in the
						// new scene.
						Application.LoadLevel(1);
						
						isAdsPause = true;
					}
					
					if (GUI.Button(new Rect(SW*0.374f,SH*0.65f,SW*0.24f,SH*0.12f), string.Empty, texMenu))
					{                    
						AdmobVNTIS._showBanner();
						AdmobVNTIS_Interstitial._showInterstitialImmediately();
						Debug.Log("pause home ads here");
						
						isPause = false;
						Application.LoadLevel(0);
						
						isAdsPause = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fires the selected weapon once. It is a coroutine only because the rocket branch waits a
	/// second before showing the rocket model again.
	/// </summary>
	public virtual IEnumerator CameraJerk() {
		if(SelWeapon == WEAPON_GUN)
		{
			SPlayerProperties.GunMachine.animation.Play("Fire");
			if(PlayerPrefs.GetString("SoundOn") == "True")
			AudioSource.PlayClipAtPoint(FireSound,transform.position);
			if(playerGunBurst > 0)
			{
				playerGunBurst -=1;
				
				StartCoroutine(checkHit());
				
				// Nudges the character's height by a small amount on each machine-gun shot.
				Vector3 curPos  = character.transform.position;
				curPos.y = transform.position.y + 0.05f;
				character.transform.position = curPos;
				
			}
			// While a reload is running, the shot still counts, but no further reload is started.
			if(Time.time <= timeReload){yield break;}
			if(playerGunBurst <= 0 && countReload> 0)
			{
				ReloadWeapon();
			}
		}
		
		if(SelWeapon == WEAPON_TT)
		{
			// Limits WEAPON_TT shots using whole seconds. For example, a shot at 3.7 sets
			// DFireTime to 4, so the next shot is allowed after 4.0, only 0.3 seconds later.
			if(Time.time <= DFireTime){yield break;}
			DFireTime = (int)(Time.time+0.5f);
			if(DplayerGunBurst > 0)
			{
				SPlayerProperties.GunTT.animation.Play("TTFire");
				if(PlayerPrefs.GetString("SoundOn") == "True")
				AudioSource.PlayClipAtPoint(TTFireSound,transform.position);
				StartCoroutine(checkHit());
				
				Vector3 curPos  = character.transform.position;
				curPos.y = transform.position.y + 0.5f;
				character.transform.position = curPos;
				
				DplayerGunBurst -=1;
			}
			if(DplayerGunBurst <= 0)
			{
				ReloadWeapon();
			}
		}
		
		if(SelWeapon == WEAPON_RL)
		{
			counterRL -=1;
			prefebRLPartical.gameObject.SetActive(true);
			prefebRL = Instantiate(rlRocket,rlRocket.transform.position, rlRocket.transform.rotation)as GameObject;
			// Launches the rocket clone with a force of 5000 along this object's local forward
			// axis.
			prefebRL.rigidbody.AddForce(transform.TransformDirection(new Vector3(0,0,5000)));
			
			if(rlGunBurst > 0)
			{
				StartCoroutine(checkHit());
				if(PlayerPrefs.GetString("SoundOn") == "True")
				AudioSource.PlayClipAtPoint(RLFireSound,transform.position);
				
				Vector3 curPos  = character.transform.position;
				curPos.y = transform.position.y + 0.05f;
				character.transform.position = curPos;
				
				rlGunBurst -=1;
			}
			// rlGunBurst starts at 1, so every rocket shot hides the rocket model for one second
			// while ReloadWeapon sets the burst back to 1.
			if(rlGunBurst <= 0)
			{
				rlRocket.gameObject.SetActive(false);
				ReloadWeapon();
				yield return new WaitForSeconds(1);
				rlRocket.gameObject.SetActive(true);
			}
			// This is checked after the wait, so after the last rocket it overrides the re-show
			// above and keeps the model hidden.
			if(counterRL == 0)rlRocket.gameObject.SetActive(false);
		}
	} 
	
	/// <summary>
	/// Refills the magazine of the selected weapon. Only WEAPON_GUN draws from a reserve and sets a
	/// reload timer.
	/// </summary>
	public virtual void ReloadWeapon () {
		if(SelWeapon == WEAPON_GUN)
		{ 
			if(PlayerPrefs.GetString("SoundOn") == "True")
			AudioSource.PlayClipAtPoint(ReloadSound,transform.position);
			SPlayerProperties.GunMachine.animation.Play("Reload");
			
			// The timer is truncated to whole seconds. A reload at 12.6 sets it to 16, so the
			// block lasts 3.4 seconds rather than 4.
			timeReload = (int)(Time.time+4);
			isReloadSec = true;
			countReload -=30;
			playerGunBurst = 30; 
		}
		if(SelWeapon == WEAPON_TT)
		{
			SPlayerProperties.GunTT.animation.Play("TTReload");
			DplayerGunBurst = 8;
		}
		if(SelWeapon == WEAPON_RL)
		{
			prefebRLPartical.gameObject.SetActive(false);
			rlGunBurst = 1;
		}
	}
	
	/// <summary>
	/// Raycasts from the screen centre and applies the hit result. It is a coroutine because rocket
	/// explosions wait before spawning.
	/// </summary>
	public virtual IEnumerator checkHit () {
		RaycastHit hit;
		// Copying the field before any wait keeps this call tied to the rocket that existed when
		// it started, even if a later shot replaces the field.
		GameObject prefebRL = this.prefebRL;
		// The ray goes from the main camera through the middle of the viewport, where the
		// crosshair is drawn.
		Ray ray =Camera.main.ViewportPointToRay (new Vector3(0.5F,0.5f,0));
		if(	Physics.Raycast(ray, out hit))
		{
			if(SelWeapon == WEAPON_GUN || SelWeapon == WEAPON_TT)
			{
				if(hit.collider.tag =="Enemy1")
				{
					GameObject fireEffect = Instantiate(prefebFireEffect,hit.point,transform.rotation)as GameObject;
					
					Destroy(fireEffect,0.25f);
					// The first hit on an enemy seeds its count from enemyPower before the
					// decrement.
					if(!enemyPowers.ContainsKey(hit.collider.gameObject))
						enemyPowers[hit.collider.gameObject] = enemyPower;
					enemyPowers[hit.collider.gameObject] -=1;
					hit.collider.gameObject.animation.Play("StandingGetHit");
					hit.collider.gameObject.animation.CrossFade("Recovery_knocked_backward", 1.2f);
					// The count is compared with exactly 0, so the death branch runs on the hit
					// that brings it from 1 to 0.
					if(enemyPowers[hit.collider.gameObject] == 0)
					{
						// The integer overload of Random.Range excludes its upper bound, so
						// randomAnim is 0 or 1 and each death animation is chosen about half the
						// time.
						int randomAnim = UnityEngine.Random.Range(0,2);
						if(randomAnim == 1)
						{
							hit.collider.gameObject.animation["Dayingonbelt"].speed = 2;
							hit.collider.gameObject.animation["Dayingonbelt"].layer = 2;
							hit.collider.gameObject.animation.Play("Dayingonbelt");
							Destroy (hit.collider.gameObject,1.5f);
						}
						else
						{
							hit.collider.gameObject.animation["Daying_on_back"].layer = 3;
							hit.collider.gameObject.animation.Play("Daying_on_back");
							Destroy (hit.collider.gameObject,1);
						}
						enemyPower = 2;
					}
				} 
				else if(hit.collider.tag =="Container")
				{
					GameObject metalEffect = Instantiate(prefebMetal,hit.point,transform.rotation)as GameObject;
					if(PlayerPrefs.GetString("SoundOn") == "True")
					AudioSource.PlayClipAtPoint(metalSound,transform.position);
					
					Destroy(metalEffect,0.25f);
				}
				else if(hit.collider.tag =="Health")
				{
					// Shooting a health pickup hides it and restores health to 1000. The bar then
					// reads from currentHealth, set to 100.
					hit.collider.gameObject.SetActive(false);
					SPlayerProperties.playerHealth = 1000;
					currentHealth = 100;
				}
				else if(hit.collider.tag =="Tower" || hit.collider.tag =="HouseObject")
				{
					GameObject woodEffect = Instantiate(prefebWood,hit.point,transform.rotation)as GameObject;
					
					Destroy(woodEffect,0.75f);
				}
				else if(hit.collider.tag =="Terrain" || hit.collider.tag =="Untagged")
				{
					GameObject terrainEffect = Instantiate(prefebTerrain,hit.point,transform.rotation)as GameObject;
					
					Destroy(terrainEffect,0.75f);
				}
			}
			
			// Rocket hits destroy what they strike only after a delay of 0.5 seconds, or 1 second
			// for containers. The rocket clone is removed a second after that.
			if(SelWeapon == WEAPON_RL)
			{
				GameObject explosion = null;
				if(hit.collider.tag =="Enemy1" || hit.collider.tag =="MiniTank")
				{
					yield return new WaitForSeconds(0.5f);
					explosion = Instantiate(prefabExplosion,hit.point,transform.rotation)as GameObject;
					Destroy(explosion, 2);
					Destroy(prefebRL, 1);
					Destroy(hit.collider.gameObject);
				}
				else if(hit.collider.tag =="Heli")
				{
					yield return new WaitForSeconds(0.5f);
					explosion = Instantiate(prefabExplosion,hit.point,transform.rotation)as GameObject;
					Destroy(explosion, 2);
					Destroy(prefebRL, 1);
					// The helicopter is removed by looking up its object name, not through the hit
					// collider's object.
					GameObject heli = GameObject.Find("Apache(Clone)");
					Destroy (heli);
				}
				else if(hit.collider.tag =="Container")
				{
					yield return new WaitForSeconds(1);
					// Container explosions are placed 10 units along world z from the hit point.
					explosion = Instantiate(prefabExplosion,hit.point+new Vector3(0,0,10),transform.rotation)as GameObject;
					Destroy(explosion, 2);
					Destroy(prefebRL, 1);
				}
				else if(hit.collider.tag =="Tower" || hit.collider.tag =="Untagged" || hit.collider.tag =="Terrain" )
				{
					yield return new WaitForSeconds(0.5f);
					explosion = Instantiate(prefabExplosion,hit.point,transform.rotation)as GameObject;
					Destroy(explosion, 2);
					Destroy(prefebRL, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides all three weapon objects and then shows the one matching SelWeapon. WEAPON_GUN and
	/// WEAPON_TT also save the choice under the "SelectedGun" key.
	/// </summary>
	public virtual void changeWeapon () {
		SPlayerProperties.GunTT.SetActive(false);
		SPlayerProperties.GunMachine.SetActive(false);
		SPlayerProperties.RL.SetActive(false);
		isRL = false;
		
		if(SelWeapon == WEAPON_RL)
		{
			isRL = true;
			SPlayerProperties.RL.SetActive(true);
		}
		if(SelWeapon == WEAPON_GUN)
		{
			
			// During a reload this returns before showing the gun, so every weapon stays hidden
			// until the player switches again after timeReload.
			if(Time.time <= timeReload){return;}
			PlayerPrefs.SetInt("SelectedGun", WEAPON_GUN);
			PlayerPrefs.Save();
			SPlayerProperties.GunMachine.SetActive(true);}
		if(SelWeapon == WEAPON_TT)
		{
			if(Time.time <= timeReload){return;}
			PlayerPrefs.SetInt("SelectedGun", WEAPON_TT);
			PlayerPrefs.Save();
			SPlayerProperties.GunTT.SetActive(true);}
	}
}
