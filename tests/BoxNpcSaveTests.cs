/*
 * Drives the game through GameTest's text commands and clicks to check the storage box, the NPC
 * and saving, after the constructor has gone from the menu into the game. The box test reads the
 * box's private isOpen field through reflection and reads rows of its two item panels as name and
 * quantity texts. The save test writes through the pause menu, restarts the host and loads through
 * the menu's saved-game slot, then compares the loaded lists with the world objects counted before
 * saving.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The storage box, the NPC, save and load.</summary>
public class BoxNpcSaveTests : GameTest
{
    /// <summary>
    /// Path prefix of the opened box's UI; the (Clone) suffix is the Unity name of an instantiated
    /// object, here the box placed from the held item.
    /// </summary>
    const string box_ui = "storage_box(Clone)/ui/background/";

    public BoxNpcSaveTests() => ToGame();

    /// <summary>
    /// Reflection reads the non-public instance field, so renaming isOpen in StorageBox breaks this
    /// helper only at runtime, when GetField returns null and GetValue throws.
    /// </summary>
    static bool IsOpen(StorageBox box) => (bool)typeof(StorageBox).GetField("isOpen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
    /// <summary>
    /// Joins a row's name and quantity texts with a space, so an empty row reads as a single space,
    /// which the asserts below compare against.
    /// </summary>
    static string Entry(string panel, int i) => Get<Text>(box_ui + panel + "/item" + i + "/name").text + " " + Get<Text>(box_ui + panel + "/item" + i + "/quantity").text;

    [Fact]
    public void A_placed_box_opens_near_and_moves_items_both_ways()
    {
        Hold("storage_box");
        Do("key Joystick1Button0", "wait 3");
        var box = Object.FindObjectsOfType<StorageBox>()[0];
        var fp = Find("FP").transform;
        Vector3 near = fp.position;
        // Moves the player to another surface point first, so clicking the box is expected to
        // leave it closed and walking enabled; the player is then put back before the real open.
        fp.position = Host.Surface(0, -6, 0.5f);
        Click("storage_box(Clone)");
        Assert.False(IsOpen(box));
        Assert.True(Get<NaturalWalking>("FP").enabled);
        fp.position = near;
        Get<Item>("wood").quantity = 10;
        Click("wood");
        Get<Item>("wood (1)").quantity = 3;
        Click("wood (1)");
        Click("storage_box(Clone)");
        Assert.True(IsOpen(box));
        Assert.Equal("Wood x10", Entry("inventory-panel", 2));

        // Selecting a row is expected to turn its name white, and after the move the emptied box
        // row's name is black again, so the color marks the selection.
        Click(box_ui + "inventory-panel/item2");
        Assert.Equal(Color.white, Get<Text>(box_ui + "inventory-panel/item2/name").color);
        Click(box_ui + "to-box");
        Assert.Equal("Wood x10", Entry("box-panel", 1));
        Assert.Equal(" ", Entry("inventory-panel", 2));
        Click(box_ui + "inventory-panel/item3");
        Click(box_ui + "to-box");
        Assert.Equal("Wood x10", Entry("box-panel", 1));
        Assert.Equal("Wood x3", Entry("box-panel", 2));
        // Both wood stacks, 10 and 3, now sit in separate box rows and none remain in the
        // inventory.
        Assert.Equal(0, Inventory.CountItem("wood"));

        Click(box_ui + "box-panel/item1");
        Click(box_ui + "to-inventory");
        Assert.Equal(10, Inventory.CountItem("wood"));
        Assert.Equal(" ", Entry("box-panel", 1));
        Assert.Equal(Color.black, Get<Text>(box_ui + "box-panel/item1/name").color);
        // With natural_walk_and_jump set to 0 before closing, closing the box is expected to leave
        // NaturalWalking disabled rather than enabled as it was at the top.
        PlayerPrefs.SetInt("natural_walk_and_jump", 0);
        Click(box_ui + "close");
        Assert.False(IsOpen(box));
        Assert.False(Get<NaturalWalking>("FP").enabled);
    }

    [Fact]
    public void The_npc_patrols_chases_and_hurts_when_hit_and_dies()
    {
        var npc = Get<NPC_AI>("NPC");
        Vector3 start = npc.transform.position;
        Do("wait 1");
        Assert.Equal(NPC_AI.Activity.Patrol, npc.activity);
        // After one second the patrolling NPC must have moved between 1.5 and 2.5 units from where
        // it started.
        Assert.InRange(Vector3.Distance(start, npc.transform.position), 1.5f, 2.5f);
        // With the paceful behaviour, damage must not switch the NPC out of Patrol; normal is
        // restored before the axe hits.
        npc.behaviour = NPC_AI.Behaviour.paceful;
        npc.TakeDamage(10);
        Assert.Equal(NPC_AI.Activity.Patrol, npc.activity);
        npc.behaviour = NPC_AI.Behaviour.normal;

        Hold("stone_axe");
        var fp = Find("FP").transform;
        // Puts the NPC 1.7 units ahead of and 0.3 above the player so the swing reaches it; health
        // goes to 70 and then 50, so each axe hit is expected to take 20, while the player's vida
        // stays at 90 through the second exchange.
        npc.transform.position = fp.position + fp.forward * 1.7f + fp.up * 0.3f;
        Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal(70, npc.health);
        Assert.Equal(NPC_AI.Activity.Chase, npc.activity);
        Assert.Equal(90f, Get<Metabolismo>("FP").vida);
        npc.transform.position = fp.position + fp.forward * 1.7f + fp.up * 0.3f;
        Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal(50, npc.health);
        Assert.Equal(90f, Get<Metabolismo>("FP").vida);
        // Moves the player away; within 8 seconds the chasing NPC must close to under 3 units.
        fp.position = Host.Surface(0, -8, 0.5f);
        Do("wait 8");
        Assert.True(Vector3.Distance(npc.transform.position, fp.position) < 3);
        // 70 damage exceeds the 50 left, so the NPC must be Dead and its position must then stay
        // fixed for a second.
        npc.TakeDamage(70);
        Assert.Equal(NPC_AI.State.Dead, npc.state);
        Vector3 dead = npc.transform.position;
        Do("wait 1");
        Assert.Equal(dead, npc.transform.position);
    }

    [Fact]
    public void Save_writes_world_objects_and_the_menu_slot_loads_them_back()
    {
        var wood = Find("wood").transform;
        // A non-unit scale lets the scales assert below show that this object's scale was saved.
        wood.localScale = new Vector3(2, 2, 2);
        int objects = GameObject.FindGameObjectsWithTag("world_object").Length;
        Do("key Escape");
        Click("PauseMenu/save");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerData.dat")));
        // Restarting returns to the menu; the save file survives because only Dispose deletes the
        // persistentDataPath folder.
        Host.Start();
        var saved = Get<SavedGame>("WorldController");
        Click("Menu/main/saved-game");
        Assert.Equal(objects, saved.positions.Count);
        Assert.Contains(wood.position, saved.positions);
        Assert.Contains(new Vector3(2, 2, 2), saved.scales);
        Assert.Equal(objects, saved.rotations.Count);
        // Pointing the slot at a file that was never written and clearing the lists checks that
        // loading it leaves the positions empty.
        Get<SavedGameSlot>("Menu/main/saved-game").saved_game_name = "missing.dat";
        saved.positions.Clear();
        Click("Menu/main/saved-game");
        Assert.Empty(saved.positions);
    }
}
