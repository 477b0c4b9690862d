using UnityEngine;

public class rotatestars : MonoBehaviour
{
public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
        // Destroys the object 2 seconds after start, so the 3-second repeat never runs.
        InvokeRepeating("dest",2f,3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves a fixed step each frame, so speed depends on frame rate.
        transform.Translate(0, -2 * speed, 0);
       

    }
    public void dest()
    {
        Destroy(this.gameObject); 
    }
}
