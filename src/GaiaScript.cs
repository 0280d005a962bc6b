using UnityEngine;

public class GaiaScript : MonoBehaviour {
	public GameObject LifePrefab; // the lives we are going to make swarm around in space
	public GameObject RainLifePrefab; // lives made of... "rain"
	public Camera CameraReference;
	public bool Rain; // whether rain mode is on or not
	public GameObject PlayerReference;
	public int gameSequence; // the number of phases of the game (state machine). 0 = pre-anim, 1 = anim complete, 2 = game started, 3 = game only text display, 4 = exit by clicking
	public float startTime; // world time (Time.time) that the game starts (!=0f)
	public int livesTouched; // number of player trails that crossed with non-trail lives
	public int memories; // number of trails that crossed in general
	public GUIStyle guiSTYLEZ; // style for the line
	public GUIStyle guiSTYLEZ_blue; // style for "info" line at end
	public GUIStyle guiSTYLEZ_secret; // style for secret
	public float twittertime;
	public bool soulmatefound; // whether soulmate was found or not
	public Texture2D titlescreen; // title screen
	public int scoreLives; // "lives" number to display at end
	public int scoreMemories; // "memories" number to display at end
	public ParticleSystem starfield_ref;


	// Use this for initialization
	void Start () {
		Rain = false; // precondition: rain mode is off
		gameSequence = 0;
		memories = 0;
		livesTouched = 0;
		soulmatefound = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Rain is read each frame, so it only matters while R is held at the moment of the second
		// click that calls GameStart.
		if (Input.GetKey(KeyCode.R))
			Rain = true;
		else
			Rain = false;
		if (Input.GetMouseButtonDown(0))
		{
			switch(gameSequence)
			{
			case 0: // first click skips the fade-in and moves on to the title state
				gameSequence = 1;
				break;
			case 1: // second click moves to "Game" state
				GameStart();
				gameSequence = 2;
				break;
			case 2: // waiting state
				break;
			case 3: // waiting state
				break;
			case 4: // save a screenshot and quit
				Application.CaptureScreenshot("IWillBeRemembered.png");
				Application.Quit ();
				break;
			default: // not done yet with world generation
				break;
			}
		}
		// Scores are copied during a half-second window at 180s, so counts stay frozen from then
		// on even if trails keep crossing; a frame gap longer than 0.5s there would miss the copy.
		if (Time.time - startTime >= 180f && Time.time - startTime <= 180.5f) // this is basically end-game calculation
		{
			scoreLives = livesTouched;
			scoreMemories = memories;
		}
		// startTime is 0 before the round begins, so once the scene has run 120s the starfield
		// stops even if no round started; GameStart plays it again.
		if (Time.time - startTime >= 120f)
		{
			starfield_ref.Stop ();
		}
		// check to move on to game 4 after 16s in game 3
		if (gameSequence == 3 && Time.time - twittertime >= 16f)
		{
			gameSequence = 4;
		}
	}

	void OnGUI()
	{
		Color c;
		switch(gameSequence)
		{
		case 0:
			// fade in is done here (2 seconds)
			c = Color.white;
			// Alpha climbs from 0 to 1 over the first 2 seconds of scene time; past 2s the
			// sequence advances by itself, so the click is only a skip.
			c.a = Time.time/2f;
			GUI.color = c;
			GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), titlescreen, ScaleMode.ScaleAndCrop);
			if (Time.time > 2f)
				gameSequence = 1;
			break;
		case 1:
			// at this state, we display the title image
			c = Color.white;
			c.a = 1f;
			GUI.color = c;
			GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), titlescreen, ScaleMode.ScaleAndCrop);
			break;
		case 2:
			// at this state, we fade from the title image over 1 second
			c = Color.white;
			// startTime is set at GameStart, so alpha starts at 1 and reaches 0 after 1 second;
			// later values go negative and the image stays invisible.
			c.a = 1f-((Time.time-startTime)/1f);
			GUI.color = c;
			GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), titlescreen, ScaleMode.ScaleAndCrop);
			break;
		case 3:
			// at this state, we display "tweet"
			c = Color.white;
			GUI.color = c;
			GUI.Label ( new Rect(Screen.width*0.65f, Screen.height*0.85f, Screen.width*0.3f, Screen.height*0.1f),
			           "You touched " + scoreLives + " lives.\n" + (scoreLives+scoreMemories) + " people will remember you.",
			           guiSTYLEZ);
			break;
		case 4:
			// at this state, we display "tweet" and the "play again" text
			c = Color.white;
			GUI.color = c;
			GUI.Label ( new Rect(Screen.width*0.65f, Screen.height*0.85f, Screen.width*0.3f, Screen.height*0.1f),
			           "You touched " + scoreLives + " lives.\n" + (scoreLives+scoreMemories) + " people will remember you.",
			           guiSTYLEZ);
			if (soulmatefound)
				GUI.Label ( new Rect(Screen.width*0.05f, Screen.height*0.9f, Screen.width*0.3f, Screen.height*0.1f),
				           "You found your soulmate. Hold \"R\" when starting a new game.", guiSTYLEZ_secret);
			GUI.Label ( new Rect(Screen.width*0.05f, Screen.height*0.85f, Screen.width*0.3f, Screen.height*0.1f),
				"\"Once we accept our limits, we go beyond them.\"\n\t\t\t\t--Albert Einstein", guiSTYLEZ_blue);
			break;
		default:
			// not done yet with world generation
			break;
		}
	}

	// func: GameStart() == called on "OK" click to start 180s timer (+world generation)
	public void GameStart()
	{
		// tell the player that the game has started
		PlayerScript pScript = (PlayerScript)(PlayerReference.GetComponent("PlayerScript"));
		pScript.GameStart();

		// variable that is used to make lives
		GameObject Life;

		LifeScript lifeScriptComponent;

		// start the zooming camera
		CamTrollyScript camscr = (CamTrollyScript)CameraReference.GetComponent("CamTrollyScript");
		// The camera clock is set before any lives are made, while startTime below is set after;
		// both read the same frame's Time.time.
		camscr.SetStartTime(Time.time);


		// Lives spawn uniformly in a 500x500 square centred on the origin where the player starts.
		for (int i = 0; i < 1024; i++)
		{
			// choose life to make
			if (Rain == false)
				Life = (GameObject)Instantiate(LifePrefab, new Vector3((UnityEngine.Random.value-0.5f)*500f, 0, (UnityEngine.Random.value-0.5f)*500f), LifePrefab.transform.rotation);
			else
				Life = (GameObject)Instantiate(RainLifePrefab, new Vector3((UnityEngine.Random.value-0.5f)*500f, 0, (UnityEngine.Random.value-0.5f)*500f), RainLifePrefab.transform.rotation);
			// Lives within 5 units of the origin are nudged by (10,0,10) so none starts
			// overlapping the player.
			if (Life.transform.position.magnitude <= 5.0f) // prevent spawning on player position
				Life.transform.position += new Vector3(10, 0, 10);
			lifeScriptComponent = (LifeScript)Life.GetComponent("LifeScript");
			lifeScriptComponent.SetStartTime(Time.time);
			lifeScriptComponent.GaiaRef = this;
		}

		// spawn soulmate (i.e. non-rain life when rainmode is on, and vice versa)
		if (Rain == false)
		{
			Life = (GameObject)Instantiate(RainLifePrefab, new Vector3((UnityEngine.Random.value-0.5f)*500f, 0, (UnityEngine.Random.value-0.5f)*500f), RainLifePrefab.transform.rotation);
			lifeScriptComponent = (LifeScript)Life.GetComponent("LifeScript");
			lifeScriptComponent.SetStartTime(Time.time);
			lifeScriptComponent.GaiaRef = this;
			lifeScriptComponent.soulmate = true;
		}
		if (Rain == true)
		{
			Life = (GameObject)Instantiate(LifePrefab, new Vector3((UnityEngine.Random.value-0.5f)*500f, 0, (UnityEngine.Random.value-0.5f)*500f), LifePrefab.transform.rotation);
			lifeScriptComponent = (LifeScript)Life.GetComponent("LifeScript");
			lifeScriptComponent.SetStartTime(Time.time);
			lifeScriptComponent.GaiaRef = this;
			lifeScriptComponent.soulmate = true;
		}

		camscr.StartGame();
		startTime = Time.time;
		starfield_ref.Play();
	}
}
