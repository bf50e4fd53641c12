/*
 * Checks the first-person player after entering the game: walking, running and jumping on the
 * planet by joystick and by accelerometer tilt, the hourly metabolism, death and restart, and the
 * quality and shadow buttons. Positions are judged by their distance from the world origin, so
 * being on the surface means a distance near the planet radius plus 0.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Movement, natural walking, metabolism and death, graphics settings.</summary>
public class PlayerTests : GameTest
{
    /// <summary>
    /// Standing height of the player: planet radius plus 0.5, with a band of 0.05 either way in the
    /// asserts.
    /// </summary>
    const float surface = Host.planet_radius + 0.5f;
    readonly Transform fp;

    public PlayerTests()
    {
        ToGame();
        fp = Find("FP").transform;
    }

    float Height => fp.position.magnitude;

    [Fact]
    public void Joystick_walks_and_runs_and_jump_lifts_the_player_who_lands_upright()
    {
        Vector3 start = fp.position;
        Do("axis Vertical -1", "wait 1", "axis Vertical 0", "wait 0.5");
        // A second of full backward input must cover 4.5 to 7 units, and a second with
        // Joystick1Button2 held 11 to 18, which shows running as faster.
        Assert.InRange(Vector3.Distance(start, fp.position), 4.5f, 7f);
        Assert.InRange(Height, surface - 0.05f, surface + 0.05f);
        // Up must stay within about 2.6 degrees of the outward radial direction, since cos 2.6° is
        // about 0.999, so the player stands upright on the sphere.
        Assert.True(Vector3.Dot(fp.up, fp.position.normalized) > 0.999f);
        start = fp.position;
        Do("axis Vertical -1", "hold Joystick1Button2 1", "axis Vertical 0", "wait 0.5");
        Assert.InRange(Vector3.Distance(start, fp.position), 11f, 18f);
        Do("key Joystick1Button1", "wait 0.2");
        // A jump must lift the player at least 0.4 above standing height within 0.2 seconds and
        // land back in the band within 2 more.
        Assert.True(Height > surface + 0.4f);
        Do("wait 2");
        Assert.InRange(Height, surface - 0.05f, surface + 0.05f);

        fp.position = Host.Surface(0, 0, 0.5f);
        // After sideways input and its release, the player must move less than 0.01 over the next
        // 2 seconds.
        Do("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 1");
        start = fp.position;
        Do("wait 2");
        Assert.True(Vector3.Distance(start, fp.position) < 0.01f);
    }

    [Fact]
    public void Accelerometer_bumps_walk_and_jump()
    {
        Vector3 start = fp.position;
        Do("tilt 0.2", "wait 0.5");
        Assert.True(Vector3.Distance(start, fp.position) > 0.05f);
        Assert.InRange(Height, surface - 0.05f, surface + 0.05f);
        Do("tilt 0", "wait 0.5", "tilt 0.6", "wait 0.2");
        // A 0.2 tilt must walk the player while keeping it on the ground; after resetting to 0, a
        // 0.6 tilt must make it jump.
        Assert.True(Height > surface + 0.4f);
    }

    [Fact]
    public void Hours_feed_on_food_and_water_starving_hurts_health_stays_at_most_100_and_death_offers_a_restart()
    {
        var body = Get<Metabolismo>("FP");
        // With seg_hora at 1, a wait of 1.05 must lower food and water to 98, and a further second
        // must raise health from 99 only to the 100 cap.
        DayNightCycle.instance.seg_hora = 1;
        Do("wait 1.05");
        Assert.Equal(98f, body.alimentacion);
        Assert.Equal(98f, body.hidratacion);
        body.vida = 99;
        Do("wait 1");
        Assert.Equal(100f, body.vida);
        body.alimentacion = 0;
        Do("wait 1");
        // With food at 0, health must fall by 0.1 to 0.2 in a second, and the HUD must show the
        // float's default ToString text.
        Assert.InRange(body.vida, 99.8f, 99.9f);
        Assert.Equal(body.vida.ToString(), Get<Text>("FP/Main Camera/HUD/health").text);
        body.TakeDamage(100);
        Assert.False(Get<FirstPersonController>("FP").enabled);
        const string ui = "DeadCapsule(Clone)/cubo-normal-invertida/DeadUI(Clone)/Menu/";
        // After the fatal damage the controller is disabled and the dead capsule shows 0 days; the
        // restart label appears after a short wait, and restart leads to the loading screen.
        Assert.Equal("0", Get<Text>(ui + "Title/days/val").text);
        Do("wait 0.02");
        Assert.Equal("Restart", Get<Text>(ui + "restart/label").text);
        Click(ui + "restart");
        Assert.Equal("loading-screen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Quality_buttons_set_the_level_and_disable_the_current_one_and_shadows_change()
    {
        Do("key Escape");
        Click("PauseMenu/graphics");
        // The button of the current level starts disabled; choosing fastest must set level 0,
        // disable its own button and enable simple again.
        Assert.False(Get<Button>("GraphicsSettings/simple").interactable);
        Click("GraphicsSettings/fastest");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Get<Button>("GraphicsSettings/fastest").interactable);
        Assert.True(Get<Button>("GraphicsSettings/simple").interactable);
        Click("GraphicsSettings/no-shadows");
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
    }
}
