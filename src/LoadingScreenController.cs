/*
 * Shows a loading screen while the scene named scene_name loads in the background with activation
 * held back, and switches to it only when the player asks. Start hides gvr, enables VR, starts
 * loading and sets the localized title. StartGame, called from the start button or the configured
 * start key, releases activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;


public class LoadingScreenController : MonoBehaviour
{
  public string scene_name = string.Empty;
  public GameObject start_button;
  bool load_complete;
  public Text title;
  public Slider slider;

  private AsyncOperation async;

  public GameObject gvr;

  void Awake()
  {
  }

  void Start()
  {
    gvr.SetActive(false);
    GetComponent<EnableVR>().Enable_VR(true);
    StartCoroutine(LoadScene());
    title.text = I18n.instance.Get("loading");
  }

  void Update()
  {
    if (Input.GetKeyUp(ButtonsController.instance.getButton("startButton")))
    {
      StartGame();
    }
  }

  IEnumerator LoadScene()
  {
    async = SceneManager.LoadSceneAsync(scene_name);
    async.allowSceneActivation = false;

    while (!async.isDone)
    {
      if (slider != null) {
        // Progress is copied into the slider every frame until the load reaches its held-back
        // point.
        slider.value = async.progress;

        // Unity stops progress at 0.9 while activation is held back, so this is the loaded state:
        // the slider is filled, the start button shown and the loop left.
        if (async.progress == 0.9f)
        {
          slider.value = 1;
          title.text = string.Empty;
          if (start_button != null) {
            start_button.SetActive(true);
          }
          break;
        }
      }

      yield return new WaitForEndOfFrame();
    }
    yield return null;
  }

  public void StartGame()
  {
    // An early press, before loading reaches 0.9, is ignored.
    if (async.progress == 0.9f || async.progress == 1f)
    {
      async.allowSceneActivation = true;
    }
  }
}
