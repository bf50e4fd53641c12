/*
 * A button for one saved game: a click checks that a file named saved_game_name exists under
 * persistentDataPath, then loads every entry in WorldController's saved_games that has that file
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SavedGameSlot : MonoBehaviour {
    public string saved_game_name = "must be setted at first";
    public Button button;
    public Text button_text;
    // Use this for initialization
    void Start () {
		if(button != null) {
			button.onClick.AddListener(LoadGame);
		}
	}

	public void LoadGame() {
		if (CheckIfSavedGameExists()) {
			foreach (SavedGame saved_game in WorldController.instance.saved_games) {
				if (saved_game.file_name == saved_game_name) {
					saved_game.Load();
				}
			}
		}
    }

    public bool CheckIfSavedGameExists() {
        // Example: a name of "slot1" checks persistentDataPath followed by "/slot1".
        string path = string.Format("{0}/{1}", Application.persistentDataPath, saved_game_name);
        if (System.IO.File.Exists(path)) {
            return true;
        }
        return false;
    }

}
