using UnityEngine;

public class ExplosionScript : MonoBehaviour {

    private float _lifeTime = 1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Removes the effect about one second after spawn, independent of frame rate.
        if (_lifeTime <= 0)
        {
            Destroy(gameObject);
        } else
        {
            _lifeTime -= Time.deltaTime;
        }
    }
}
