using UnityEngine;

public class camerafollow : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looks the player up by tag every frame. The offset is fixed in world space, 4 up and 6
		// back, and does not turn with the player.
		Vector3 playerposition = GameObject.FindGameObjectWithTag ("Player").transform.position;
		transform.position = new Vector3 (playerposition.x,playerposition.y+4,playerposition.z-6);
	}
}
