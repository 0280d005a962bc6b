using UnityEngine;

public class CamTrollyScript : MonoBehaviour {
	public GameObject Follow; // the gameobject beneath which the camera should stay
	float zoomlevel;
	Color sunrise; // the color of the sunrise (60s after game start)
	Color sunset; // the color of the sunset (180s after game start)
	float StartTime; // system time at start of game scene
	bool GameIsActive;
	public float zoomDecaySeconds;

	// Use this for initialization
	void Start () {
		zoomlevel = 3.5f;
		GameIsActive = false;
		sunrise = new Color(0.62f, 0.84f, 0.84f);
		sunset = new Color(0f, 0f, 0f);
		camera.backgroundColor = sunrise;
	}
	
	public void SetStartTime(float stime)
	{
		StartTime = stime;
	}

	// func: StartGame() -- initialize post-start tasks
	public void StartGame()
	{
		GameIsActive = true;
		// Music starts only once the round begins, not when the scene loads.
		AudioSource aud = (AudioSource)GetComponent("AudioSource");
		aud.PlayScheduled(0);
	}



	// Update is called once per frame
	void Update () {
		if (GameIsActive)
		{
			float timeElapsed = Time.time - StartTime; // how much time has elapsed since the game scene has started
			// Until the last zoomDecaySeconds of the 180s round the zoom grows by a fixed 0.045%
			// of itself per frame, so it compounds and depends on frame rate, not elapsed time.
			if (timeElapsed <= 180.0f - zoomDecaySeconds)
				zoomlevel+=zoomlevel*(0.0009f*0.5f)*Time.timeScale; // zooms the camera up in proportion to its zoomlevel
			else if (timeElapsed < 180.0f)
				zoomlevel += zoomlevel*(0.0009f*0.5f*(zoomDecaySeconds - (timeElapsed - (180.0f - zoomDecaySeconds)))/zoomDecaySeconds)*Time.timeScale; // doesn't zoom at all by the end
			Vector3 temp = Follow.transform.position;
			temp.y += zoomlevel;
			transform.position = temp;
			// The sky holds the sunrise colour for 60s, then blends linearly to sunset over 120s,
			// so it is fully sunset at 180s; after that the blend weight exceeds 1 and keeps
			// extrapolating.
			if (Time.time - StartTime > 60.0f) // modify background color
			{
				Color currColor = new Color(sunrise.r*(1.0f-(Time.time - StartTime - 60.0f)/120.0f) + sunset.r*(Time.time - StartTime - 60)/120.0f,
				                            sunrise.g*(1.0f-(Time.time - StartTime - 60.0f)/120.0f) + sunset.g*(Time.time - StartTime - 60)/120.0f,
				                            sunrise.b*(1.0f-(Time.time - StartTime - 60.0f)/120.0f) + sunset.b*(Time.time - StartTime - 60)/120.0f);
				camera.backgroundColor = currColor;
			}
		}
	}
}
