/*
 * Gives the attached Rigidbody2D a random clockwise torque impulse after 2–5 seconds, then again
 * every 8–12 seconds.
 */
using UnityEngine;

public class RotateFortuneWheel : MonoBehaviour {

    Rigidbody2D rb2d;
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
        Invoke("RandomRotate", Random.Range(2f, 5f));
	}

    void RandomRotate()
    {
        rb2d.AddTorque(-Random.Range(15,25), ForceMode2D.Impulse);
        Invoke("RandomRotate", Random.Range(8f, 12f));
    }
}
