/*
 * Exercises developer scripts one at a time: the menu key tester, game hotkeys that log, randomize
 * or look up objects, a wood sensor, the terrain validator and attractor, the old controller,
 * nav-mesh source collection and the debugger text. Most tests first enter the game, then press
 * keys or wait and assert on scene objects, rigidbodies or the captured console log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>Each developer tool once.</summary>
public class DeveloperToolsTests : GameTest
{
    [Fact]
    public void Key_tester_shows_the_released_key()
    {
        Click("Menu/main/key-tester");
        Do("key Space");
        Assert.Equal("Space", Get<Text>("Menu/key-tester/key").text);
    }

    [Fact]
    public void Game_tools_log_oxygen_randomize_the_rock_look_up_prefabs_and_sense_wood()
    {
        ToGame();
        Do("key F10");
        Assert.Contains("oxygen state 1 count 1", log.ToString());
        var rock = Find("rock").transform;
        Quaternion yaw = rock.rotation;
        // After R and X the rock's scale and yaw must both differ from their start, and Y must
        // then remove its RandomizeScale component within 0.02.
        Do("key R");
        // A yaw draw of 0 is possible and leaves the rock as it was, so X is pressed again then.
        for (int i = 0; i < 3 && rock.rotation.eulerAngles == yaw.eulerAngles; i++) Do("key X");
        Assert.NotEqual(Vector3.one, rock.localScale);
        Assert.NotEqual(yaw.eulerAngles, rock.rotation.eulerAngles);
        Do("key Y", "wait 0.02");
        Assert.False(rock.GetComponent<RandomizeScale>());
        Do("key A");
        Assert.Equal("wood", Get<lwotest>("lwotest").prefab.name);

        var sensor = Get<Test>("WoodSensor");
        Assert.True(sensor.woodCollider);
        // Moving the log 5 units away must leave the sensor's woodCollider empty.
        Find("log").transform.position += new Vector3(0, 0, 5);
        Do("wait 0.02");
        Assert.False(sensor.woodCollider);
    }

    [Fact]
    public void Bodies_bounce_off_the_terrain_validator_and_are_pulled_by_the_attractor()
    {
        ToGame();
        // Dropped 1.5 above the surface, the stone must move outward faster than 5 after half a
        // second; the dot of its velocity with its normalized position measures that outward
        // speed, with the origin as the planet's centre.
        var stone = Host.Place("stone", -6, -6, "falling", 1.5f).GetComponent<Rigidbody>();
        Do("wait 0.5");
        Assert.True(Vector3.Dot(stone.velocity, stone.position.normalized) > 5);
        var pulled = Find("Attracted").transform;
        float distance = Vector3.Distance(pulled.position, Find("Attractor").transform.position);
        Do("wait 1");
        // The attracted body must come at least 0.1 closer in a second and turn its up axis to
        // within about 8 degrees of the direction to the attractor, since cos 8° is about 0.99.
        Assert.True(Vector3.Distance(pulled.position, Find("Attractor").transform.position) < distance - 0.1f);
        Assert.True(Vector3.Dot(pulled.up, (Find("Attractor").transform.position - pulled.position).normalized) > 0.99f);
    }

    [Fact]
    public void Old_controller_turns_with_the_mouse_and_pushes_forward()
    {
        ToGame();
        Do("axis Mouse X 100", "axis Vertical 1", "wait 0.5");
        var body = Find("OldPlayer");
        // Half a second of Mouse X at 100 must yaw the body to about 50 degrees, with one degree
        // of tolerance either way.
        Assert.InRange(body.transform.rotation.eulerAngles.y, 49f, 51f);
        Assert.True(body.GetComponent<Rigidbody>().velocity.magnitude > 0.2f);
    }

    [Fact]
    public void NavMesh_sources_and_debugger_text()
    {
        ToGame();
        // The list starts with a placeholder, so the Single assert also shows Collect leaves only
        // the planet's entry.
        var sources = new List<NavMeshBuildSource> { new NavMeshBuildSource() };
        NavMeshSourceTag.Collect(ref sources);
        var planet = Find("Planet");
        var source = Assert.Single(sources);
        Assert.Same(planet.GetComponent<MeshFilter>().sharedMesh, source.sourceObject);
        Assert.Equal(planet.transform.localToWorldMatrix, source.transform);
        DebuggerText.instance.SetText("a");
        DebuggerText.instance.SetText("b", DebuggerText.Mode.add);
        Assert.Equal("ab", Get<Text>("Debugger/text").text);
    }
}
