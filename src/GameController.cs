/*
 * Handles pausing, death and saved settings for a player object that is found by the name FP. On
 * Awake it reads the button bindings and the toggle settings from PlayerPrefs, and it wires each
 * toggle so that later changes are saved and pushed to a target object. The start key or Escape
 * toggles Pause, which moves the player into a menu capsule, freezes time and swaps the inventory
 * canvas for the pause menu. Resuming reverses these steps from the saved pose. DeadUI builds a
 * death capsule and screen whose buttons call RestartGame or Exit, and each of those may show a
 * timed ad first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    public GameObject pause_menu;
    public GameObject graph_settings_menu;
    public GameObject game_settings_menu;
    public GameObject inventory_menuui;
    public GameObject fp;
    public FirstPersonController fpController;
    public GameObject UITarget;
    public GameObject gvm;
    public Toggle fpsSwitch;
    public Toggle inventorySwitch;
    public Toggle naturalWalkSwitch;
    public Toggle joystickWalkSwitch;
    public GameObject fps_go;
    /// <summary>
    /// Only Pause changes this; it is true while the pause menu is open and the time scale is zero.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// While this is true, Pause does nothing, so neither the start key nor Escape can open or
    /// close the pause menu.
    /// </summary>
    public bool isDead;
    public KeyCode jump;
    public KeyCode run;
    public KeyCode fire1;
    public KeyCode start;
    public KeyCode select;
    public GameObject menu_capsule;
    public GameObject DeadCapsule;
    public GameObject deadui;

    /// <summary>
    /// Player pose saved by moverJugador(1) and restored by moverJugador(0); until the first pause
    /// these hold the default zero position and identity rotation.
    /// </summary>
    Vector3 last_position;
    Quaternion last_rotation;

    /// <summary>
    /// The order matters: fp must be found before getAllSettings runs, because three of the toggles
    /// send their values to it.
    /// </summary>
    public void Awake()
    {
        getButtons();
        fp = GameObject.Find("FP");
        fpController = fp.GetComponent<FirstPersonController>();
        getAllSettings();
        GetComponent<EnableVR>().Enable_VR(true);
    }

    public void getAllSettings()
    {
        // Clearing the stored pause time means the first pause after each load only records a
        // timestamp in showAd, so the ad interval starts over.
        PlayerPrefs.DeleteKey("paused_time");
        getSetting("fps", fpsSwitch, fps_go);
        getSetting("natural_walk_and_jump", naturalWalkSwitch, fp, "setNaturalWalkSetting");
        getSetting("inventory_hold", inventorySwitch, fp, "setInventoryHoldSetting");
        getSetting("joystick_walk", joystickWalkSwitch, fp, "setJoystickWalkSetting");
    }

    /// <summary>
    /// The listener is added first, so any later change to isOn, including the one made just below,
    /// saves and applies the setting through setSetting. A stored 0 or 1 sets the toggle, and then
    /// setSetting runs again directly, because a Toggle raises onValueChanged only when its value
    /// actually changes. Any other stored number leaves the toggle as it is, and setSetting writes
    /// that state back. With no stored key, 1 is saved and the toggle is turned on; this applies
    /// the setting only through the listener, and only if the toggle was off.
    /// </summary>
    public void getSetting(string key_name, Toggle ui_switch, GameObject go = null, string method_name = null)
    {
        ui_switch.onValueChanged.AddListener(delegate {
            setSetting(ui_switch, key_name, go, method_name);
        });

        if (PlayerPrefs.HasKey(key_name))
        {
            switch (PlayerPrefs.GetInt(key_name))
            {
                case 0:
                    ui_switch.isOn = false;
                    break;
                case 1:
                    ui_switch.isOn = true;
                    break;
            }
            setSetting(ui_switch, key_name, go, method_name);
        }
        else
        {
            PlayerPrefs.SetInt(key_name, 1);
            ui_switch.isOn = true;
        }
    }

    public void setSetting(Toggle ui_switch, string playerpref_name, GameObject go = null, string method_name = null)
    {
        // Saved as 1 for on and 0 for off, which are the two cases getSetting reads back.
        PlayerPrefs.SetInt(playerpref_name, ui_switch.isOn ? 1 : 0);
        // With a method name, the value goes to the object as a bool argument through SendMessage.
        // With only an object, as for the fps display, the value shows or hides that object. With
        // neither, only the preference is saved.
        if (method_name != null && go != null)
        {
            go.SendMessage(method_name, ui_switch.isOn);
        }
        else if (go != null)
        {
            go.SetActive(ui_switch.isOn);
        }
    }

    /// <summary>
    /// Each binding is stored as the name of a KeyCode; Enum.Parse throws if a saved string is not
    /// a KeyCode name. Missing keys fall back to joystick 1 buttons 1, 0, 2, 3 and 4 for jump,
    /// fire1, run, start and select.
    /// </summary>
    public void getButtons()
    {
        //// jump button
        if (PlayerPrefs.HasKey("jumpButton"))
        {
            jump = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("jumpButton"));
        }
        else
        {
            jump = KeyCode.Joystick1Button1;
        }

        //// fire1 button
        if (PlayerPrefs.HasKey("fire1Button"))
        {
            fire1 = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("fire1Button"));
        }
        else
        {
            fire1 = KeyCode.Joystick1Button0;
        }

        //// run button
        if (PlayerPrefs.HasKey("runButton"))
        {
            run = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("runButton"));
        }
        else
        {
            run = KeyCode.Joystick1Button2;
        }
        //// start button
        if (PlayerPrefs.HasKey("startButton"))
        {
            start = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("startButton"));
        }
        else
        {
            start = KeyCode.Joystick1Button3;
        }
        //// select button
        if (PlayerPrefs.HasKey("selectButton"))
        {
            select = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("selectButton"));
        }
        else
        {
            select = KeyCode.Joystick1Button4;
        }
    }

    void Update()
    {
        // GetKeyDown is true for only one frame per press, so a single press flips the pause state
        // once.
        if (Input.GetKeyDown(start) || Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    IEnumerator captureScreenshot()
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
        yield return new WaitForEndOfFrame();
        var path = "Screenshots/" + Time.deltaTime + "_" + Screen.width + "X" + Screen.height + ".jpeg";
        Texture2D screenImage = new Texture2D(Screen.width, Screen.height);
        //Get Image from screen
        screenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenImage.Apply();
        //Convert to png
        byte[] imageBytes = screenImage.EncodeToPNG();
        //Save image to file
        System.IO.File.WriteAllBytes(path, imageBytes);
    }

    /// <summary>
    /// Pausing saves the player pose, moves the player into the menu capsule, hides the held item,
    /// places the pause menu in front of the player, sets the time scale to zero and turns off the
    /// inventory canvas and its pointer raycaster. Resuming undoes each of these steps and returns
    /// the player to the saved pose.
    /// </summary>
    public void Pause()
    {
        if (!isDead)
        {
            if (isPaused)
            {
                // This must run only after a pause, because it restores the pose that
                // moverJugador(1) saved.
                moverJugador(0);
                showHandObject();
                Time.timeScale = 1f;
                isPaused = false;
                graph_settings_menu.SetActive(false);
                game_settings_menu.SetActive(false);
                pause_menu.SetActive(false);

                inventory_menuui.GetComponent<Canvas>().enabled = true;
                inventory_menuui.GetComponent<GvrPointerGraphicRaycaster>().enabled = true;
                fpController.setPause(isPaused);
            }
            else
            {
                // The ad check runs before time is frozen. Time.time does not advance while the
                // time scale is zero, so time spent paused does not count toward the ad interval.
                showAd();
                moverJugador(1);
                showHandObject(false);

                // Only the target's yaw and roll are kept, so the menu stands upright whatever the
                // target's pitch.
                Vector3 new_rotation = UITarget.transform.rotation.eulerAngles;
                pause_menu.transform.rotation = Quaternion.Euler(0, new_rotation.y, new_rotation.z);
                pause_menu.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
                // The final placement is two units ahead of the player along the menu's facing, at
                // the player's height plus 0.55.
                pause_menu.transform.position = fp.transform.position + (pause_menu.transform.forward * 2);
                pause_menu.transform.position = new Vector3(pause_menu.transform.position.x, fp.transform.position.y + 0.55f, pause_menu.transform.position.z);
                isPaused = true;
                Time.timeScale = 0f;
                graph_settings_menu.SetActive(false);
                game_settings_menu.SetActive(false);
                pause_menu.SetActive(true);
                // Turning off both the canvas and its raycaster hides the inventory and stops
                // pointer hits on it while the pause menu is open.
                inventory_menuui.GetComponent<Canvas>().enabled = false;
                inventory_menuui.GetComponent<GvrPointerGraphicRaycaster>().enabled = false;
                fpController.setPause(isPaused);
            }
        }
    }

    /// <summary>
    /// Expects an object tagged hands. Only the MeshRenderer of its first child is switched, and
    /// nothing changes when it has no children.
    /// </summary>
    void showHandObject(bool val = true)
    {
        if (GameObject.FindGameObjectWithTag("hands").transform.childCount > 0)
        {
            GameObject.FindGameObjectWithTag("hands").transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = val;
        }
    }

    /// <summary>
    /// No ad is shown when the no_ads value reads 1. The first call only records Time.time. Later
    /// calls show the video ad once more than 1800 seconds have passed, then reset the timestamp.
    /// Example: with 100 recorded and the time now 2000, the difference of 1900 exceeds 1800, so
    /// the ad plays and 2000 is stored. At 3000 the difference is 1000, so no ad plays.
    /// </summary>
    void showAd()
    {
        if (PlayerPrefsUtil.LoadSafe("no_ads", 0) != 1)
        {
            if (PlayerPrefs.HasKey("paused_time"))
            {
                float next_ad_time = Time.time - PlayerPrefs.GetFloat("paused_time");
                if (next_ad_time > 1800)
                { // 1800 segundos por publicidad
                    GetComponent<UnityAds>().ShowAd("video");
                    PlayerPrefs.SetFloat("paused_time", Time.time);
                    WaitForSecondsDo(5);
                }
            }
            else
            {
                PlayerPrefs.SetFloat("paused_time", Time.time);
            }
        }
    }

    /// <summary>
    /// When f is 1, the current pose is saved and the player moves to the player-place child of the
    /// menu capsule, facing world forward. Any other value hides the capsule and restores the saved
    /// pose. The player is looked up by name on every call.
    /// </summary>
    void moverJugador(int f)
    {
        GameObject jugador = GameObject.Find("FP");
        if (f == 1)
        {
            menu_capsule.SetActive(true);
            last_position = jugador.transform.position;
            last_rotation = jugador.transform.rotation;
            jugador.transform.position = menu_capsule.transform.Find("cubo-normal-invertida/player-place").transform.position;
            jugador.transform.rotation = Quaternion.identity;
        }
        else
        {
            menu_capsule.SetActive(false);
            jugador.transform.position = last_position;
            jugador.transform.rotation = last_rotation;
        }
    }

    /// <summary>
    /// Does all its work before its single yield. Making the body kinematic and turning off the
    /// animator and gravity keeps the player fixed inside the new death capsule.
    /// </summary>
    public IEnumerator DeadUI()
    {
        GameObject fp = GameObject.Find("FP");
        fp.GetComponent<Rigidbody>().isKinematic = true;
        fp.GetComponent<Animator>().enabled = false;
        fp.GetComponent<GravityBody>().enabled = false;
        GameObject deadcaps = Instantiate(DeadCapsule);
        fp.transform.position = deadcaps.transform.Find("cubo-normal-invertida/player-place").transform.position;
        fp.transform.rotation = Quaternion.identity;

        Vector3 new_rotation = UITarget.transform.rotation.eulerAngles;
        Vector3 for_new_position = Camera.main.transform.position + Camera.main.transform.forward;
        // The death screen is parented under the capsule's inner cube. It uses the same
        // yaw-and-roll rotation and placement rule as the pause menu: two units forward and 0.55
        // above the player.
        GameObject dui = Instantiate(deadui, for_new_position, Quaternion.Euler(0, new_rotation.y, new_rotation.z), deadcaps.transform.Find("cubo-normal-invertida").transform);
        dui.transform.position = dui.transform.position + (dui.transform.forward * 2);
        dui.transform.position = new Vector3(dui.transform.position.x, fp.transform.position.y + 0.55f, dui.transform.position.z);

        dui.transform.Find("Menu/restart").gameObject.GetComponent<Button>().onClick.AddListener(delegate
        {
            RestartGame();
        });

        dui.transform.Find("Menu/exit").gameObject.GetComponent<Button>().onClick.AddListener(delegate
        {
            Exit();
        });

        // The day count is read from DayNightCycle before that component is turned off below.
        dui.transform.Find("Menu/Title/days/val").gameObject.GetComponent<Text>().text = GetComponent<DayNightCycle>().dias.ToString();

        // Turning these off stops the day cycle and respawning once the death screen is shown.
        GetComponent<DayNightCycle>().enabled = false;
        GetComponent<Respawn>().enabled = false;
        yield return null;
    }
    /// <summary>
    /// May show an ad before the loading-screen scene is loaded.
    /// </summary>
    public void RestartGame()
    {
        showAd();
        SceneManager.LoadScene("loading-screen");
    }

    /// <summary>
    /// A val of 1 opens the graphics settings and 2 opens the game settings, each placed at
    /// UITarget's pose. A val of 0 returns to the pause menu, and any other value changes nothing.
    /// </summary>
    public void Settings(int val)
    {
        if (val == 1)
        {
            graph_settings_menu.transform.position = UITarget.transform.position;
            graph_settings_menu.transform.rotation = UITarget.transform.rotation;
            pause_menu.SetActive(false);
            game_settings_menu.SetActive(false);
            graph_settings_menu.SetActive(true);
        }

        if (val == 2)
        {
            game_settings_menu.transform.position = UITarget.transform.position;
            game_settings_menu.transform.rotation = UITarget.transform.rotation;
            pause_menu.SetActive(false);
            graph_settings_menu.SetActive(false);
            game_settings_menu.SetActive(true);
        }

        if (val == 0)
        {
            pause_menu.SetActive(true);
            game_settings_menu.SetActive(false);
            graph_settings_menu.SetActive(false);
        }
    }

    IEnumerator WaitForSecondsDo(int secToWait)
    {
        yield return new WaitForSeconds(secToWait);
    }

    /// <summary>
    /// Application.Quit has no effect when running in the editor.
    /// </summary>
    public void Exit()
    {
        showAd();
        Application.Quit();
    }

}
