// A plain stand-in for the vehicle controller asset: while enabled it moves its object forward (z) at speed km/h.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Translate(0, 0, speed / 3.6f * Time.deltaTime);
    }
}
