using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomDropper : MonoBehaviour {

    [SerializeField] GameObject _pickupPrefab;
    public Vector2 _dropRange = new Vector2(3, 20);

    // Use this for initialization
    void Start () {
        StartCoroutine(RandomDrop());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Waits a random time between _dropRange.x and _dropRange.y seconds (3 to 20 by default). It
    /// then drops a pickup at a random x in [-13, 13], height 5, and repeats by starting the
    /// coroutine again.
    /// </summary>
    IEnumerator RandomDrop() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_dropRange.x, _dropRange.y));
        Instantiate(_pickupPrefab, new Vector2(UnityEngine.Random.Range(-13f, 13f), 5), Quaternion.identity);
        StartCoroutine(RandomDrop());
    }
}
