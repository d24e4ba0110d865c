using UnityEngine;
using UnityEngine.Networking;

public class EnableDiscovery : MonoBehaviour {

    private NetworkDiscovery _networkDiscovery;

	// Use this for initialization
	void Start () {
        // Caches the NetworkDiscovery on the same object, or null if none is attached.
        _networkDiscovery = GetComponent<NetworkDiscovery>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
