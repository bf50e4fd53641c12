using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Harvesting, eating and drinking, day and night, plants, fire and arrows.</summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Player transform, cached once per test instance and moved or turned directly by several
    /// tests.
    /// </summary>
    readonly Transform fp;
    /// <summary>
    /// The player's Metabolismo; tests set alimentacion, hidratacion and vida on it and read them
    /// back after actions.
    /// </summary>
    readonly Metabolismo body;

    /// <summary>
    /// xUnit builds a fresh instance for each Fact, so every test enters the game and looks up FP
    /// again before it runs.
    /// </summary>
    public WorldTests()
    {
        ToGame();
        fp = Find("FP").transform;
        body = Get<Metabolismo>("FP");
    }

    /// <summary>
    /// Turns the player about its own up axis so that forward points at the target. The vertical
    /// part of the offset is removed first, so the player never pitches: a target 5 ahead and 3
    /// above gives an offset of 5 ahead, and forward ends up level with the ground.
    /// </summary>
    void Face(Vector3 target)
    {
        Vector3 d = target - fp.position;
        fp.rotation = Quaternion.FromToRotation(fp.forward, d - Vector3.Dot(d, fp.up) * fp.up) * fp.rotation;
    }

    /// <summary>
    /// Counts the loaded components of type T that pass the predicate. It is used to spot items
    /// that appear or vanish after an action.
    /// </summary>
    static int Count<T>(System.Func<T, bool> which) where T : Component => Object.FindObjectsOfType<T>().Count(which);

    [Fact]
    public void Axe_swings_cut_the_tree_into_wood_and_shatter_the_rock_part_by_part()
    {
        Hold("stone_axe");
        var tree = Get<LittleWorldObject>("tree");
        // Walks forward for one second, stops and settles, then swings once. That single swing
        // must take the tree to 90 health and leave one stack of 10 wood.
        Do("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 0.5", "key Joystick1Button0", "wait 0.6");
        Assert.Equal(90, tree.health);
        Assert.Equal(1, Count<Item>(i => i.item_name == "wood" && i.quantity == 10));
        // Nine more swings take the tree from 90 down to 0. The extra wait gives it time to be
        // destroyed before the check.
        for (int i = 0; i < 9; i++) Do("key Joystick1Button0", "wait 0.6");
        Do("wait 1");
        Assert.False(Find("tree"));

        var rock = Get<LittleWorldObject>("rock");
        // Aims at the rock, moves to 2 units from it along the line it was seen on, then aims
        // again from the new spot.
        Face(rock.transform.position);
        fp.position = rock.transform.position + (fp.position - rock.transform.position).normalized * 2f;
        Face(rock.transform.position);
        for (int i = 0; i < 3; i++) Do("key Joystick1Button0", "wait 0.6");
        // After three swings the rock is at 70 health, its mesh has changed to the first part and
        // one stack of 25 stone has dropped. Three more swings change the mesh to the second part.
        Assert.Equal(70, rock.health);
        Assert.Equal("part1(Clone)", rock.GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Equal(1, Count<Item>(i => i.item_name == "stone" && i.quantity == 25));
        for (int i = 0; i < 3; i++) Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal("part2(Clone)", rock.GetComponent<MeshFilter>().sharedMesh.name);
    }

    [Fact]
    public void Fruit_feeds_unless_full_bottles_refill_at_water_and_quench_and_meds_heal_to_100()
    {
        // Eating one fruit from 50 raises alimentacion to 70. After the use delay the eaten fruit
        // has left the held slot.
        body.alimentacion = 50;
        Hold("fruit");
        Do("key Joystick1Button0");
        Assert.Equal(70f, body.alimentacion);
        Do("wait 0.6");
        Assert.True(Inventory.slot_in_use.isFree());
        Host.Place("fruit", 4, 4, "fruit");
        Hold("fruit");
        // With alimentacion already full, eating is refused, so the held stack keeps its quantity
        // of 1.
        body.alimentacion = 100;
        Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal(1, Inventory.slot_in_use.item.quantity);
        // The inventory UI drops the refused fruit here, before the bottle steps begin.
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/drop");

        Hold("bottle_of_water_empty");
        // Using the empty bottle while pointing at Water swaps it for a full one. The bare "point"
        // then clears the aim.
        Do("point Water", "key Joystick1Button0", "point", "wait 0.6");
        Assert.Equal(0, Inventory.CountItem("bottle_of_water_empty"));
        Assert.Equal(1, Inventory.CountItem("bottle_of_water_full"));
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        // Drinking takes hidratacion from 50 to 80 and hands back an empty bottle.
        body.hidratacion = 50;
        Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal(80f, body.hidratacion);
        Assert.True(Inventory.slot_in_use.isFree());
        Assert.Equal(1, Inventory.CountItem("bottle_of_water_empty"));

        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/drop");
        // Meds taken at 90 vida leave it at 100, which the test treats as the cap.
        body.vida = 90;
        Hold("meds");
        Do("key Joystick1Button0", "wait 0.6");
        Assert.Equal(100f, body.vida);
        Assert.True(Inventory.slot_in_use.isFree());
    }

    [Fact]
    public void A_day_of_hours_grows_flora_respawns_objects_and_the_sky_follows_the_sun()
    {
        var cycle = DayNightCycle.instance;
        // With seg_hora at 1, about 24.6 seconds of waiting completes one day, leaving dias at 1
        // and horas at 0.
        cycle.seg_hora = 1;
        var tree = Find("tree").transform;
        int items = Count<Item>(i => true);
        Do("wait 24.6");
        Assert.Equal(1, cycle.dias);
        Assert.Equal(0, cycle.horas);
        Do("wait 4");
        Assert.True(tree.localScale.x > 1.01f);
        // Within the next four hours the tree has grown past its starting scale, two or three
        // items have respawned, and the sky is blue.
        Assert.InRange(Count<Item>(i => true) - items, 2, 3);
        Assert.True(Camera.main.backgroundColor.b > 0.8f);
        // Moving the Sun to 20 times the player's position turns the background black within one
        // short wait.
        Find("Sun").transform.position = fp.position * 20;
        Do("wait 0.02");
        Assert.Equal(Color.black, Camera.main.backgroundColor);
    }

    [Fact]
    public void A_seed_held_to_the_ground_is_planted_grows_changes_model_and_fruits()
    {
        // Picks up a seed from the spawner and equips it. Using it while held toward the ground
        // plants it, which empties both the slot and the seed count.
        Click("SeedSpawner/seed(Clone)");
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        Do("wait 0.1", "key Joystick1Button0", "wait 0.6");
        var plant = Object.FindObjectsOfType<Plantae>().Single(p => p.status == Plantae.Status.planted);
        Assert.Equal(Plantae.Status.planted, plant.status);
        Assert.Equal("flora", plant.tag);
        Assert.Equal(0, Inventory.CountItem("seed"));
        Assert.True(Inventory.slot_in_use.isFree());

        DayNightCycle.instance.seg_hora = 1;
        Do("wait 28");
        Assert.True(plant.transform.localScale.x > 0.21f);
        // Forcing the scale to 0.6 and calling GrowPlants replaces the plant with a grown tree.
        // The destroyed plant then reads as false.
        plant.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        DayNightCycle.instance.GrowPlants();
        Do("wait 0.02");
        Assert.False(plant);
        var grown = Object.FindObjectsOfType<GrowObject>().Single(g => g.name == "tree(Clone)");
        // With can_grow off, the next GrowPlants call adds exactly one Food instead of growing the
        // tree.
        grown.can_grow = false;
        int fruits = Count<Food>(f => true);
        DayNightCycle.instance.GrowPlants();
        Assert.Equal(fruits + 1, Count<Food>(f => true));
    }

    [Fact]
    public void A_seed_spawner_spawns_each_day_and_expires()
    {
        DayNightCycle.instance.seg_hora = 1;
        var spawner = new GameObject("spawner");
        var seed = spawner.AddComponent<Seed>();
        seed.lwo = Get<Seed>("SeedSpawner").lwo;
        // Two expiration days with no random period make the timing fixed: one seed right away, a
        // fresh one after the first day, and the spawner destroyed after the second. A seed
        // already picked up stays in the inventory.
        seed.expiration_days = 2;
        seed.randomize_period = false;
        Do("wait 0.1");
        Assert.Equal(1, spawner.transform.childCount);
        Click("spawner/seed(Clone)");
        Do("wait 24");
        Assert.Equal(1, spawner.transform.childCount);
        Do("wait 24");
        Assert.False(spawner);
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        Assert.Equal("seed", Find("FP/Main Camera/hands").transform.GetChild(0).GetComponent<Item>().item_name);
    }

    [Fact]
    public void A_placed_campfire_settles_lights_on_a_click_burns_the_player_inside_and_objects()
    {
        Hold("campfire");
        // The three-second wait lets the placed campfire settle until its body is kinematic.
        Do("key Joystick1Button0", "wait 3");
        var fire = Object.FindObjectsOfType<Fire>().Single();
        Assert.True(fire.transform.parent.GetComponent<Rigidbody>().isKinematic);
        Assert.True(fire.GetComponent<EventTrigger>());
        // The first click lights the fire, the second turns its light off, and the third toggles
        // it once more before the burn checks.
        Click("campfire(Clone)/fire");
        Assert.True(fire.is_running);
        Assert.True(fire.GetComponent<ParticleSystem>().isPlaying);
        Click("campfire(Clone)/fire");
        Assert.False(fire.clight.enabled);
        Click("campfire(Clone)/fire");

        // Standing inside for 0.1 s brings vida to 65, and 0.4 s more brings it to 30. Outside,
        // vida holds, while wood placed in the fire loses at least 20 health.
        Vector3 inside = fire.transform.position + fp.up * 0.5f, outside = Host.Surface(0, -8, 0.5f);
        fp.position = inside;
        Do("wait 0.1");
        Assert.Equal(65f, body.vida);
        var wood = Get<LittleWorldObject>("wood");
        wood.transform.position = fire.transform.position + fp.up * 0.3f;
        Do("wait 0.4");
        Assert.Equal(30f, body.vida);
        fp.position = outside;
        Do("wait 1");
        Assert.Equal(30f, body.vida);
        Assert.True(wood.health <= 80);

        body.vida = 100;
        fp.position = inside;
        Do("wait 0.1");
        // A further click while the player is inside, then stepping out, leaves vida at 65 after a
        // full second.
        Click("campfire(Clone)/fire");
        fp.position = outside;
        Do("wait 1");
        Assert.Equal(65f, body.vida);
    }

    /// <summary>
    /// Selects the first inventory slot and drops it through the info panel. The arrow test uses
    /// this to release whatever it has just picked up.
    /// </summary>
    static void DropFirstSlot()
    {
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/drop");
    }

    [Fact]
    public void Arrows_stick_in_what_they_hit_and_damage_it()
    {
        Click("arrow");
        DropFirstSlot();
        // A dropped arrow lands unparented and kinematic, within 0.35 of the planet radius
        // measured from the origin.
        Do("wait 1");
        var arrow = Find("arrow(Clone)");
        Assert.Null(arrow.transform.parent);
        Assert.True(arrow.GetComponent<Rigidbody>().isKinematic);
        Assert.InRange(arrow.transform.position.magnitude, Host.planet_radius, Host.planet_radius + 0.35f);

        Click("arrow(Clone)");
        // After walking toward the tree, the dropped arrow becomes a child of the tree and takes
        // the tree from 100 to 95 health.
        Do("axis Vertical 1", "wait 0.4", "axis Vertical 0", "wait 0.5");
        DropFirstSlot();
        Do("wait 0.1");
        arrow = Find("tree/arrow(Clone)");
        Assert.True(arrow.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(95, Get<LittleWorldObject>("tree").health);
    }

    [Fact]
    public void Growing_carries_the_damage_over_to_the_new_size()
    {
        var tree = Get<GrowObject>("tree");
        var lwo = tree.GetComponent<LittleWorldObject>();
        // At scale 0.5 the tree has 40 health, which is 10 below 100 times its scale. After
        // growing, the same 10 of damage must carry over: at scale 0.7 the health should be about
        // 60.
        tree.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        lwo.health = 40;
        tree.Grow();
        Do("wait 4");
        Assert.InRange(lwo.health - 100 * tree.transform.localScale.x, -11f, -9f);
    }
}
