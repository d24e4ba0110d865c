/*
 * Moves a platform back and forth along y when UpDown is set, otherwise along x, and reverses
 * Speed when the world position passes a bound. Speed is in units per frame, since it is not
 * scaled by time.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {

    public bool UpDown = true;
    public float UpperBound;
    public float LowerBound;
    public float LeftBound;
	public float RightBound;
    public float Speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (UpDown)
        {
            if (transform.position.y > UpperBound)
            {
                // Reversal happens after the bound is crossed, so the platform overshoots by up to
                // one step: at y = 5.02 with UpperBound 5 and Speed 0.05, it moves back to 4.97.
                Speed = Speed * -1f;
            }
            else if (transform.position.y < LowerBound)
            {
                Speed = Speed * -1f;
            }
            transform.Translate(new Vector3(0f, Speed));
        } else
        {
            if (transform.position.x > this.RightBound)
            {
                Speed = Speed * -1f;
            }
            else if (transform.position.x < this.LeftBound)
            {
                Speed = Speed * -1f;
            }
            transform.Translate(new Vector3(Speed, 0f));

        }
        
    }
}
