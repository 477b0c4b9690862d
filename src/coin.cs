using UnityEngine;

public class coin : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnTriggerEnter(Collider col)
	{
		// Any collider entering hides the coin. It is deactivated, not destroyed.
		gameObject.SetActive (false);
	}
}
