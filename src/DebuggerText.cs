/*
 * Shows debug text in a UI Text, either replacing its contents or appending to them; the first
 * instance to wake is kept as the shared one.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebuggerText : MonoBehaviour {
    public static DebuggerText instance = null;
    public GameObject go;
    public Text ui_text;
    public enum Mode { add, replace };
    // Use this for initialization
    void Awake () {
        instance = instance == null ? this : instance;
    }

    public void SetText(string value, Mode mode = Mode.replace) {
        switch(mode)
        {
            case Mode.replace:
                ui_text.text = value;
                break;
            case Mode.add:
                ui_text.text += value;
                break;
            default:
                ui_text.text += value;
                break;
        }
    }
}
