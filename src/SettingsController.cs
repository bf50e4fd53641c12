/*
 * Each frame, shows the name of any released key or button in keypressed. It scans every KeyCode
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SettingsController : MonoBehaviour
{
    public Text keypressed;

    // Update is called once per frame
    void Update()
    {
        detectPressedKeyOrButton();
    }

    public void detectPressedKeyOrButton() {
        Debug.Log("Key listening");
        foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode))) {
            // A frame in which Escape is released ignores every key, not just Escape.
            if ( Input.GetKeyUp(kcode) && ! Input.GetKeyUp(KeyCode.Escape) ) {
                Debug.Log("KeyCode up: " + kcode );
                this.keypressed.text = kcode.ToString();
            }
        }
    }
}
