/*
 * Pushes or spins the player's rigidbody while one of two inputs is held. down and up set or clear
 * a flag chosen by index, and Update calls turn or turnleft every frame while its flag stays set.
 */
using UnityEngine;

public class rotator : MonoBehaviour
{
public bool changedirectionleft, changeright;
public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    	if (changedirectionleft==true)
    	{

    		turn();
    	}
    	if (changeright==true)
    	{
    		
    		turnleft();
    	}
    }
    public void down(int i)
    {
    	// Index 0 sets changedirectionleft and index 1 sets changeright; any other index is
    	// ignored, and up mirrors this.
    	switch(i)
    	{
    		case 0:
    		changedirectionleft=true;
    		break;
    		case 1:
    		changeright=true;
    		print("down");
    		break;
    	}
    }
    public void up(int j)
    {
    	switch(j)
    	{
    		case 0:
    		changedirectionleft=false;
    		break;
    		case 1:
    		changeright=false;
    		break;
    	}
    }
public void turn()
{
  	// The force runs along this object's right axis, not the player's, and is applied every frame,
  	// so it builds up while held.
  	player.GetComponent<Rigidbody>().AddForce(transform.right*1000);
  	Debug.Log("yescommander");
}
public void turnleft()
{
	// Looks up the Player-tagged object on each call, replacing whatever player was assigned.
	player=GameObject.FindGameObjectWithTag("Player");
player.GetComponent<Rigidbody>().AddTorque(transform.right*-5000);
Debug.Log("gggggggg");
}
}
