using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Static log that writes to the console and mirrors each message to on-screen Text, newest first.
/// </summary>
public class Debugger : MonoBehaviour {
    public Text UiText;
    public bool DebugEnabled = true;
    private static Debugger _instance;
        
    private void Awake()
    {
        Text txt = GetComponent<Text>();
        _instance = this;
        _instance.UiText = txt;
    }

    public void LogToText(string txt)
    {
        string _txt = UiText.text;
        UiText.text = (txt + "\n" + _txt);
    }

    public static void Log(string txt)
    {
        Debug.Log(txt);
        // Needs an instance to have run Awake first, otherwise _instance is null.
        if (_instance.DebugEnabled)
            _instance.LogToText(txt);
    }
}
