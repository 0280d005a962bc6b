using UnityEngine;

public class LifeScript : MonoBehaviour {

	float excitement; // how strongly the life wanders around, moderated by physics engine
	public bool touched; // whether it has been touched by a player in motion
	public bool animed;
	public GameObject GameControllerReference;
	bool stillAlive; // whether the life still wanders around
	public float StartTime; // time when game starts (i.e. world time = t = 0f)
	public GaiaScript GaiaRef;
	public bool soulmate; // whether this is the hidden soulmate life

	// Use this for initialization
	void Start () {
		// Each life gets its own wander strength in [0, 8), used as the scale of a random push
		// every frame.
		excitement = UnityEngine.Random.value*8f;
		touched = false;
		stillAlive = true;
		animed = false;
		// turn it black and white by default
		MeshRenderer meshie = (MeshRenderer)GetComponent("MeshRenderer");
		meshie.material.SetColor("_Color", new Color(0.4f,0.4f,0.4f));
	}
	
	public void SetStartTime(float stime)
	{
		StartTime = stime;
	}
	 
	// Update is called once per frame
	void Update () {
		if (stillAlive)
		{
			rigidbody.AddForce(new Vector3(excitement*(UnityEngine.Random.value - 0.5f), 0, excitement*(UnityEngine.Random.value - 0.5f)));
		}
		if (touched && !animed)
		{
			ParticleSystem pSys = (ParticleSystem)GetComponent("ParticleSystem");
			pSys.Play();
			animed = true;
		}
	}
	void OnTriggerEnter(Collider col)
	{
		// The touched guard makes each life count toward livesTouched at most once.
		if (!touched && col.gameObject.name == "Player")
		{
			touched = true; 
			TrailRenderer TR = (TrailRenderer)GetComponent("TrailRenderer");
			// A direct touch leaves a 600s trail, longer than the 180s trail of lives lit by
			// another life.
			TR.time = 600f;
			MeshRenderer meshie = (MeshRenderer)GetComponent("MeshRenderer");
			meshie.material.SetColor("_Color", new Color(0.4f,0.84f,1.0f));
			GaiaRef.livesTouched++;
			if (soulmate)
				GaiaRef.soulmatefound = true;
		}
		// Only objects named as instantiated Life clones pass the light on; rain lives never
		// trigger this branch, so they can only be lit by the player.
		if (col.gameObject.name == "Life(Clone)")
		{
			LifeScript o = (LifeScript)col.GetComponent("LifeScript");
			// Light spreads only from a touched life to an untouched one, so each life adds to
			// memories at most once and two lit lives never count again.
			if (touched == true && o.touched == false)
			{
				o.touched = true; 
				TrailRenderer TR = (TrailRenderer)col.GetComponent("TrailRenderer");
				TR.time = 180f;
				MeshRenderer meshie = (MeshRenderer)col.GetComponent("MeshRenderer");
				meshie.material.SetColor("_Color", new Color(0.4f,0.84f,1.0f));
				GaiaRef.memories+=1;
			}
			else if (touched == false && o.touched == true)
			{
				touched = true; 
				TrailRenderer TR = (TrailRenderer)GetComponent("TrailRenderer");
				TR.time = 180f;
				MeshRenderer meshie = (MeshRenderer)GetComponent("MeshRenderer");
				meshie.material.SetColor("_Color", new Color(0.4f,0.84f,1.0f));
				GaiaRef.memories+=1;
			}
		}
	}
}
