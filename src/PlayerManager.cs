using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    public static PlayerManager Instance;

    public GameObject Player { get; set; }
    public GameObject OtherPlayer { get; set; }
    public int PlayerIdx { get; set; }

    // Use this for initialization
    void Start() {
        // Shared instance, kept across scene loads.
        Instance = this;
        DontDestroyOnLoad(this);
        StartCoroutine(FindPlayer());
    }

    private System.Collections.IEnumerator FindPlayer()
    {
        // Every second re-reads Player from the first "PlayerTB"-tagged object, and keeps the
        // current player if none exists.
        Player = GameObject.FindGameObjectWithTag("PlayerTB") ?? Player;
        yield return new WaitForSeconds(1);
        StartCoroutine(FindPlayer());
    }
}
