/*
 * Writes to the console and, when enabled, prepends to a UI Text so the newest line is on top. Log
 * goes through the static reference set in Awake, so it needs an awake instance.
 */
using UnityEngine.UI;
using UnityEngine;

public class Debugger : MonoBehaviour {
    public Text UiText;
    public bool DebugEnabled = true;
    private static Debugger _instance;
        
    private void Awake()
    {
        _instance = this;
        UiText = GetComponent<Text>();
    }

    public void LogToText(string txt)
    {
        UiText.text = txt + "\n" + UiText.text;
    }

    public static void Log(string txt)
    {
        Debug.Log(txt);
        if (_instance.DebugEnabled)
            _instance.LogToText(txt);
    }
}
