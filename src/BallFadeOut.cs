/*
 * Fades out a ball that has touched the ground, then restores it. After a 0.2 s delay it swaps to
 * fadeMaterial and lowers the alpha each frame. It then deactivates the ball, restores the cached
 * material and colour, and calls ShotBall.ResetActive.
 */
using UnityEngine;

public class BallFadeOut : PauseBehaviour {

	private Material backupMaterial;
	public Material fadeMaterial;

	public bool touchGround{ get; set; }
	private float delayTimer;

	private Color col;
	private Color backupCol;
	void Awake() {
		col = GetComponent<Renderer>().material.color;
		backupCol = GetComponent<Renderer>().material.color;
		backupMaterial = GetComponent<Renderer>().material;
		delayTimer = 0;
	}

	// Use this for initialization
	void Start () {
		touchGround = false;
	}

	// Update is called once per frame
	void Update () {
		if(paused) {
			return;
		}

		if(touchGround == true)
		{
			FadeOut();
		}
	}

	void FadeOut()
	{
		delayTimer += Time.deltaTime;
		if(delayTimer > 0.2f)
		{
			if(GetComponent<Renderer>().material != fadeMaterial) {
				GetComponent<Renderer>().material = fadeMaterial;
			}
			// Alpha drops by 0.1 per frame, not per second, so from an opaque 1.0 the fade takes
			// about ten frames after the delay.
			col.a -= 0.1f;
			GetComponent<Renderer>().material.color = col;
			if(col.a <= 0f)
			{
				gameObject.SetActive(false);
				GetComponent<Renderer>().material = backupMaterial;
				GetComponent<Renderer>().material.color = backupCol;
				delayTimer = 0;
				col = GetComponent<Renderer>().material.color;
				touchGround = false;

				ShotBall sb = GetComponent<ShotBall>();
				sb.ResetActive();
			}
		}
	}
}
