/*
 * Starts at the menu that each GameTest opens and checks its flows: submenus and exit, key
 * mapping, settings carried into the game, the refused no-ads purchase, ad timing, the loading
 * screen, pause with its submenus, language and VR. Results are read from UI texts, PlayerPrefs,
 * the active scene name, Time.timeScale and lines counted in the captured console output. Some
 * tests call Host.Start again in the same PlayerPrefs folder, so what was stored before the
 * restart is what the restarted menu must show.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, the loading screen, pause, language and VR.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void Menu_opens_submenus_plays_and_exits()
    {
        Click("Menu/main/settings");
        Assert.True(Find("Menu/settings"));
        Assert.False(Find("Menu/main"));
        Click("Menu/settings/back");
        Click("Menu/main/exit");
        Assert.True(Engine.quitting);
        Host.Start();
        // After the restart the menu is driven with the vertical axis and a joystick button
        // instead of a click, and that must still reach the loading screen.
        Do("axis Vertical 1", "wait 0.02", "key Joystick1Button0");
        Assert.Equal("loading-screen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Key_mapping_saves_the_pressed_key_and_default_restores_it()
    {
        Click("Menu/main/controls");
        // Opening the Jump row shows a popup titled Jump; the next key pressed must be stored
        // under jumpButton and shown in the row.
        Click("Menu/controls/Jump");
        Assert.Equal("Jump", Get<Text>("Menu/controls/PopUp/button_text").text);
        Do("key Space");
        Assert.Equal("Space", PlayerPrefs.GetString("jumpButton"));
        Assert.Equal("Space", Get<Text>("Menu/controls/Jump/key").text);
        Click("Menu/controls/Jump");
        Click("Menu/controls/PopUp/default");
        // Default must restore Joystick1Button1, and getButton must turn that stored name back
        // into the assigned KeyCode.
        Assert.Equal("Joystick1Button1", PlayerPrefs.GetString("jumpButton"));
        Assert.Equal("Joystick1Button1", Get<Text>("Menu/controls/Jump/key").text);
        var menu = Get<MenuController>("MenuController");
        menu.getButton("jumpButton");
        Assert.Equal(KeyCode.Joystick1Button1, menu.assigned);
    }

    [Fact]
    public void Settings_toggled_in_the_menu_are_applied_in_the_game()
    {
        Click("Menu/main/settings");
        // One click each on fps and joystick-walk leaves fps stored as 0, no FPS counter in the
        // game and joystick_walk off, while inventory_hold stays on.
        Click("Menu/settings/fps");
        Click("Menu/settings/joystick-walk");
        Assert.Equal(0, PlayerPrefs.GetInt("fps"));
        Click("Menu/settings/back");
        ToGame();
        Assert.False(Find("FP/Main Camera/HUD/FPS"));
        var fp = Get<FirstPersonController>("FP");
        Assert.False(fp.joystick_walk);
        Assert.True(fp.inventory_hold);
        fp.transform.position = Host.Surface(-10, -10, 0.5f);
        Do("wait 0.1");
        Vector3 start = fp.transform.position;
        // A 0.2 tilt must move the player more than 0.5 in one second and then stop, moving under
        // 0.01 in the next second although the tilt is still set.
        Do("tilt 0.2", "wait 1");
        Vector3 step = fp.transform.position;
        Do("wait 1");
        Assert.True(Vector3.Distance(start, step) > 0.5f);
        Assert.True(Vector3.Distance(step, fp.transform.position) < 0.01f);

        Do("key Escape");
        Click("PauseMenu/game-settings");
        Click("GameSettings/inventory-hold");
        // With natural walk turned off here, the later 0.5 tilt, after the two Joystick1Button4
        // presses, must not move the player at all.
        Click("GameSettings/natural-walk");
        Assert.False(fp.inventory_hold);
        Assert.Equal(0, PlayerPrefs.GetInt("inventory_hold"));
        Click("GameSettings/back");
        Do("key Escape", "key Joystick1Button4", "key Joystick1Button4", "tilt 0.5", "wait 1");
        Assert.True(Vector3.Distance(step, fp.transform.position) < 0.01f);
    }

    [Fact]
    public void No_ads_purchase_is_refused_and_the_toggle_goes_back_off()
    {
        Click("Menu/main/settings");
        Click("Menu/settings/no-ads");
        // The failure is seen only as the OnPurchaseFailed text in the log; the toggle must go
        // back off and no_ads stay 0.
        Assert.Contains("OnPurchaseFailed", log.ToString());
        Assert.False(Get<Toggle>("Menu/settings/no-ads").isOn);
        Assert.Equal(0, PlayerPrefsUtil.LoadSafe("no_ads", 0));
    }

    [Fact]
    public void Ads_show_on_play_and_on_pause_at_most_every_1800_seconds()
    {
        ToGame();
        // Entering the game shows one ad, and pausing again a second later shows none.
        Assert.Equal(1, Count("Ad shown"));
        Do("key Escape", "key Escape", "wait 1", "key Escape");
        Assert.Equal(1, Count("Ad shown"));
        Do("key Escape");
        // Backdating paused_time by 1801 seconds puts the next pause past the 1800-second gap, so
        // the count reaches 2.
        PlayerPrefs.SetFloat("paused_time", Time.time - 1801);
        Do("key Escape");
        Assert.Equal(2, Count("Ad shown"));
        // With no_ads saved as 1, a new game and a pause after Host.Start show no further ad.
        PlayerPrefsUtil.SaveSafe("no_ads", 1);
        Host.Start();
        ToGame();
        Do("key Escape");
        Assert.Equal(2, Count("Ad shown"));
    }

    [Fact]
    public void Loading_screen_shows_its_title_then_the_start_button_and_enters_the_game()
    {
        Click("Menu/main/play");
        Assert.Equal("Loading", Get<Text>("LoadingScreen/title").text);
        // The start button is absent at first and appears after a 0.1 wait, when the slider stands
        // at 1.
        Assert.False(Find("LoadingScreen/start"));
        Do("wait 0.1");
        Assert.True(Find("LoadingScreen/start"));
        Assert.Equal(1f, Get<Slider>("LoadingScreen/slider").value);
        Do("key Joystick1Button3");
        Assert.Equal("game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Pause_stops_time_moves_the_player_to_the_capsule_and_resume_restores_the_pose()
    {
        ToGame();
        var fp = Find("FP").transform;
        Vector3 before = fp.position;
        Do("key Escape");
        Assert.Equal(0f, Time.timeScale);
        // Pausing must set timeScale to 0, put the player exactly on the capsule's player-place
        // and disable the inventory canvas; resuming must restore timeScale 1, the exact earlier
        // position and the canvas.
        Assert.Equal(Find("MenuCapsule/cubo-normal-invertida/player-place").transform.position, fp.position);
        Assert.False(Get<Canvas>("InventarioUI").enabled);
        Click("PauseMenu/graphics");
        Assert.True(Find("GraphicsSettings"));
        Assert.False(Find("PauseMenu"));
        Click("GraphicsSettings/back");
        Click("PauseMenu/game-settings");
        Assert.True(Find("GameSettings"));
        Click("GameSettings/back");
        Assert.True(Find("PauseMenu"));
        Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(before, fp.position);
        Assert.True(Get<Canvas>("InventarioUI").enabled);
    }

    [Fact]
    public void Language_follows_the_system_or_the_saved_choice_and_switches()
    {
        PlayerPrefs.DeleteKey("Language");
        // With no saved Language, a Spanish UI culture must give Spanish labels; choosing English
        // persists across Host.Start, and storing es takes effect on the next loading screen.
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
        Host.Start();
        Assert.Equal("Jugar", Get<Text>("Menu/main/play/play_i18n").text);
        Click("Menu/main/settings");
        Click("Menu/settings/en");
        Assert.Equal("Back", Get<Text>("Menu/settings/back/back_i18n").text);
        Host.Start();
        Assert.Equal("Play", Get<Text>("Menu/main/play/play_i18n").text);
        PlayerPrefs.SetString("Language", "es");
        Click("Menu/main/play");
        Assert.Equal("Cargando", Get<Text>("LoadingScreen/title").text);
    }

    [Fact]
    public void VR_loads_the_second_supported_device()
    {
        ToGame();
        Assert.Equal(UnityEngine.XR.XRSettings.supportedDevices[1], UnityEngine.XR.XRSettings.loadedDeviceName);
        Assert.True(UnityEngine.XR.XRSettings.enabled);
    }
}
