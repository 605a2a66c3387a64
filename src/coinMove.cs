/*
 * Spins a coin about y at 120 degrees per second from an initial yaw of A while it falls at 100
 * units per second, looping forever.
 */
using UnityEngine;

public class coinMove : MonoBehaviour
{
    public float A;
    void Start()
    {
        this.transform.Rotate(0, A, 0);
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(0f, 120f * Time.deltaTime, 0f);
        this.transform.Translate(0f, -100f * Time.deltaTime, 0f);
        Vector3 position = this.transform.position;
        // Below y -400 it reappears at y 400, with z forced to 500.
        if (position.y < -400)
        {
            this.transform.position = new Vector3(
                this.transform.position.x,
                400,
                500
                );
        }
    }
}
