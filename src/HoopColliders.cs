using UnityEngine;

public class HoopColliders : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// Places 24 spheres, one every 15 degrees, on a ring of radius 11 at height 1.45, to form
		// the rim the ball can bounce off.
		float r = 11.0f;
		Vector3 c = new Vector3(0, 1.45f, -0);
		for (int deg = 0; deg < 360; deg+=15)
		{
			float rad = deg * Mathf.PI / 180;
			SphereCollider sc = gameObject.AddComponent<SphereCollider>();
			sc.center = new Vector3(c.x + r * Mathf.Sin(rad), c.y, c.z + r * Mathf.Cos(rad));

			sc.radius = 0.6f;

		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
