/*
 * Drives the main menu: switching panels, starting or quitting, rebinding control keys and storing
 * toggle settings. Bindings come from ButtonsController and are mirrored into the KeyCode fields
 * and their labels by checkButtonSet. Rebinding takes two steps: setButton records the binding and
 * turns on listening, then Update calls detectPressedKeyOrButton each frame until a released key
 * is stored or defaultButton restores the default. Awake wires the toggles to PlayerPrefs, the
 * no-ads toggle through PlayerPrefsUtil's checked storage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
  [SerializeField] public List<GameObject> menus;
  public GameObject PopUp;
  private string parent_menu = string.Empty;
  public static MenuController instance = null;
  private ButtonsController bt;

  public KeyCode jump;
  public KeyCode run;
  public KeyCode fire1;
  public KeyCode start;
  public KeyCode select;
  public KeyCode assigned;

  private bool keyListening;
  private string buttonName;

  public Text fire1UI;
  public Text jumpUI;
  public Text runUI;
  public Text startUI;
  public Text selectUI;

  public Toggle fpsSwitch;
  public Toggle inventorySwitch;
  public Toggle naturalWalkSwitch;
  public Toggle joystickWalkSwitch;
  public Toggle adsSwitch;

  void Awake()
  {
    // Keeps the first MenuController as the shared instance; later ones do not replace it.
    instance = instance == null ? this : instance;
    bt = GetComponent<ButtonsController>();
    checkButtonSet();

    getAllSettings();
  }

  public void checkButtonSet()
  {
    jump = bt.getButton("jumpButton");
    fire1 = bt.getButton("fire1Button");
    run = bt.getButton("runButton");
    start = bt.getButton("startButton");
    select = bt.getButton("selectButton");

    UIControllers();
  }

  public void UIControllers()
	{
		fire1UI.text = fire1.ToString();
		jumpUI.text = jump.ToString();
		runUI.text = run.ToString();
		startUI.text = start.ToString();
		selectUI.text = select.ToString();
	}

  public void setButton( string btn)
  {
    // Only arms listening; the key itself is captured on later frames by Update.
    keyListening = true;
    buttonName = btn;
  }

  public void getButton( string btn)
  {
    assigned = bt.getButton(btn);
  }

  void Update()
  {
    if (keyListening)
    {
      detectPressedKeyOrButton();
    }
	}

  public void play()
  {
    showAds();
    SceneManager.LoadScene("loading-screen");
  }

  private void showAds()
  {
    // Ads are shown unless the checked no_ads value is 1; a missing or mismatched value counts as
    // 0.
    if (PlayerPrefsUtil.LoadSafe("no_ads", 0) != 1)
    {
      GetComponent<UnityAds>().ShowAd("video");
      WaitForSecondsDo(5);
    }
  }

  private IEnumerator WaitForSecondsDo(int secToWait)
  {
    yield return new WaitForSeconds(secToWait);
  }

  public void showMenu( string name )
  {
    foreach( GameObject menu in menus)
    {
      // Menus match by GameObject name, and the parent menu is never hidden here: with parent
      // "settings", showMenu("controls") shows controls and leaves settings as it was.
      if (name == menu.name)
      {// show menu
        menu.SetActive(true);
      } else {
        if (menu.name != parent_menu)
        {
          menu.SetActive(false);
        }
      }
    }
  }

  public void setParentMenu( string name )
  {
    parent_menu = name;
  }

  public void Exit()
  {
    showAds();
    Application.Quit();
  }

  public void defaultButton()
  {
    PopUp.SetActive(false);
    interactuarBotones(true);
    keyListening = false;
    // Cancels listening and writes ButtonsController's default for the binding being edited.
    bt.setButton(buttonName, bt.getDefaultButton(buttonName));

    checkButtonSet();
    UIControllers();
  }

  public void detectPressedKeyOrButton()
  {
    interactuarBotones(false);
    PopUp.SetActive(true);
    PopUp.transform.Find("button_text").GetComponent<Text>().text =
            GetComponent<I18n>().Get(buttonName.Substring(0,buttonName.Length-6));

    // Every KeyCode is tested; the loop does not stop at a match, so keys released together are
    // stored in turn and the last one enumerated remains.
    foreach(KeyCode kcode in System.Enum.GetValues(typeof(KeyCode)))
    {
      // A frame in which the left mouse button is released is skipped entirely, so a mouse click
      // is never stored as a binding.
      if (Input.GetKeyUp(kcode) && !Input.GetKeyUp(KeyCode.Mouse0))
      {
        PopUp.SetActive(false);
        interactuarBotones(true);

        Debug.Log("KeyCode up: " + kcode);
        keyListening = false;

        bt.setButton(buttonName, kcode);
        Debug.Log("Guardado " + PlayerPrefs.GetString(buttonName));

        checkButtonSet();
        UIControllers();
      }
    }
  }

  public void interactuarBotones(bool val)
  {
    // Buttons are found by scene name; each of these objects must exist with a Button component.
    GameObject.Find("Fire1").GetComponent<Button>().interactable = val;
    GameObject.Find("Jump").GetComponent<Button>().interactable = val;
    GameObject.Find("Run").GetComponent<Button>().interactable = val;
    GameObject.Find("Start").GetComponent<Button>().interactable = val;
    GameObject.Find("Select").GetComponent<Button>().interactable = val;
    GameObject.Find("done-button").GetComponent<Button>().interactable = val;
  }


  public void getAllSettings()
  {
    getSetting("fps", fpsSwitch);
    getSetting("inventory_hold", inventorySwitch);
    getSetting("natural_walk_and_jump", naturalWalkSwitch);
    getSetting("joystick_walk", joystickWalkSwitch);

    adsSwitch.onValueChanged.AddListener( delegate {
      PlayerPrefsUtil.SaveSafe("no_ads", adsSwitch.isOn ? 1 : 0);
      checkNoAds();
    });

    // The listener is attached first, so setting isOn here fires it when the loaded value differs
    // from the toggle's current state.
    adsSwitch.isOn = PlayerPrefsUtil.LoadSafe("no_ads", 0) == 1 ? true : false;
  }

  public void getSetting(string key_name, Toggle ui_switch )
  {
    // The listener is attached before isOn is set, so loading the value can fire it and write back
    // the same value.
    ui_switch.onValueChanged.AddListener( delegate {
            setSetting(ui_switch, key_name);
    });

    // A missing key is written as 1, so each of these settings starts switched on.
    if (PlayerPrefs.HasKey(key_name))
    {
      ui_switch.isOn = PlayerPrefs.GetInt(key_name) == 1 ? true : false;
    }
    else {
      PlayerPrefs.SetInt(key_name, 1);
      ui_switch.isOn = true;
    }
  }

  public void setSetting(Toggle ui_switch, string playerpref_name)
  {
    PlayerPrefs.SetInt(playerpref_name, ui_switch.isOn ? 1 : 0);
  }

  public void checkNoAds()
  {
    if (adsSwitch.isOn)
    {
      Purchaser.instance.BuyNoAds(); 
    }
  }
}
