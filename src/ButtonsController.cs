/*
 * Maps button names to KeyCodes, keeping a default key and an assigned key for each name in three
 * lists that share an index. Awake pads both key lists with KeyCode.None up to the name count and
 * fills empty defaults in the first five slots with joystick buttons. It then loads each assigned
 * key from PlayerPrefs under the button's name, falling back to the default. The getters and
 * setButton run Awake themselves if it has not run yet, and setButton saves the choice at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsController : MonoBehaviour {
    public static ButtonsController instance = null;
    [SerializeField] List<string> button_names;
    [SerializeField] List<KeyCode> button_defalut_key;
    [SerializeField] List<KeyCode> button_assign_key;

    private bool init = false;


    void Awake () {
        instance = this;
        checkAddDefaults(button_defalut_key);
        checkAddDefaults(button_assign_key);
        setDefaultsIfNone();
        checkButtonSet();
        init = true;
    }

    private void setDefaultsIfNone() {
        // These lines index 0 to 4 directly, so button_names needs at least five entries or this
        // throws.
        button_defalut_key[0] = (button_defalut_key[0] == KeyCode.None ? KeyCode.Joystick1Button2 : button_defalut_key[0]);
        button_defalut_key[1] = (button_defalut_key[1] == KeyCode.None ? KeyCode.Joystick1Button1 : button_defalut_key[1]);
        button_defalut_key[2] = (button_defalut_key[2] == KeyCode.None ? KeyCode.Joystick1Button0 : button_defalut_key[2]);
        button_defalut_key[3] = (button_defalut_key[3] == KeyCode.None ? KeyCode.Joystick1Button3 : button_defalut_key[3]);
        button_defalut_key[4] = (button_defalut_key[4] == KeyCode.None ? KeyCode.Joystick1Button4 : button_defalut_key[4]);
    }

    private void checkAddDefaults(List<KeyCode> list,  KeyCode value= KeyCode.None) {
        if (list.Count < button_names.Count) {
            for (int i = 0, missing = button_names.Count - list.Count; i < missing; i++) {
                list.Add(value);
            }
        }
    }

    private void checkButtonSet() {
        for (int i = 0; i < button_names.Count; i++) {
            string name = button_names[i];
            if (PlayerPrefs.HasKey(name)) {
                // The stored string is the enum name written by setButton; a string that is not a
                // KeyCode name makes Enum.Parse throw.
                button_assign_key[i] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(name));
            } else {
                button_assign_key[i] = button_defalut_key[i];
            }
        }
    }

    private void checkIfAwake() {
        if (!init) {
            Awake();
        }
    }

    public KeyCode getDefaultButton(string name) {
        checkIfAwake();
        // An unknown name gives IndexOf -1, which throws when used as an index.
        return button_defalut_key[button_names.IndexOf(name)];
    }

    public KeyCode getButton(string name) {
        checkIfAwake();
        return button_assign_key[button_names.IndexOf(name)];
    }

    public void setButton(string name, KeyCode kcode) {
        checkIfAwake();
        button_assign_key[button_names.IndexOf(name)] = kcode;
        PlayerPrefs.SetString(name, kcode.ToString());
        PlayerPrefs.Save();
    }
}
