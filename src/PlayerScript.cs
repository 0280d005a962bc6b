using UnityEngine;

public class PlayerScript : MonoBehaviour {
	private float mouseX; //horizontal reference to mouse
	private float mouseY; //vertical reference to mouse

	public float CheatSetTimeScale; // use this to see what the game is going to look like if it sends each frame at a time w/o consideration of speed
	bool gameplay;
	public float StartTime; // world time at which the player's 180 seconds start
	public GaiaScript GaiaRef;
	public ParticleSystem psref; // particle system in "player" sphere

	// Use this for initialization
	void Start () {
		CheatSetTimeScale = 1f; // if 1f, then no cheating
		psref = (ParticleSystem)GetComponent("ParticleSystem");
	}
	
	// Update is called once per frame
	void Update () {
		// Time.timeScale is overwritten every frame, so changing it anywhere else has no lasting
		// effect; set CheatSetTimeScale instead.
		Time.timeScale = CheatSetTimeScale; // while CheatSetTimeScale == 1f, then no cheating
		if(gameplay)
		{
			if (Time.time - StartTime <= 180.0f)
			{
				if(Input.GetMouseButton(0))
				{
					// mouse offset from the screen center
					Vector3 input_temp = new Vector3(Input.mousePosition.x - Screen.width/2, 0f, Input.mousePosition.y - Screen.height/2);
					// normalize to get the direction only
					input_temp.Normalize();
					// scaling the normalized vector to suit speed
					input_temp.Scale(new Vector3(7.5f,0,7.5f));
					rigidbody.velocity = input_temp;
				}
				else
				{
					// Without the mouse held, horizontal speed keeps 90% per frame, so the orb
					// glides to a stop.
					rigidbody.velocity = Vector3.Scale(new Vector3(0.9f, 1f, 0.9f), rigidbody.velocity);
				}
			}
			else
			{
				rigidbody.velocity = new Vector3(0,0,0);
				gameplay = false;
				// transition to end sequence
				GaiaScript gscript = (GaiaScript)(GaiaRef.GetComponent("GaiaScript"));
				gscript.gameSequence = 3;
				gscript.twittertime = Time.time;
				psref.Stop ();
				MeshRenderer meshonline = (MeshRenderer)GetComponent("MeshRenderer");
				Destroy (meshonline);
				Behaviour halo = (Behaviour)GetComponent ("Halo");
				halo.enabled = false;
			}
		}
		// quit game at any time by clicking esc
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public void GameStart()
	{
		gameplay = true;
		StartTime = Time.time;
		// Stopping first restarts the particle system from its beginning even if it was already
		// playing.
		psref.Stop ();
		psref.Play ();
	}
}
