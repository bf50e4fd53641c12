// The host's item prefabs (Prefabs/LittleWorldObjects), built as the prefab files would hold them; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Kind = LittleWorldObject.lwo_type;
using Res = LittleWorldObject.lwo_resource_name;

public static partial class Host
{
    /// <summary>
    /// Every item prefab is registered under this path, and Prefab looks items up there by name.
    /// </summary>
    const string lwo_path = "Prefabs/LittleWorldObjects";
    /// <summary>
    /// Set by ItemPrefabs and used by World for the tree and by the seed as the model it grows
    /// into; the tree is never registered under lwo_path, so Prefab can't find it.
    /// </summary>
    static GameObject tree_prefab;
    /// <summary>
    /// The order sets each entry's selection number in CraftItems: stone_axe 1, campfire 2,
    /// storage_box 3.
    /// </summary>
    static readonly string[] craftable = { "stone_axe", "campfire", "storage_box" };

    static AnimationClipInfo Clip(string parameter, string tag, float length, string end = null, Vector3 offset = default) =>
        new AnimationClipInfo { parameter = parameter, tag = tag, length = length, end_message = end, offset = offset };

    /// <summary>One item prefab: its LittleWorldObject, Item, pickup, body, collider, animator clips and the script of its kind.</summary>
    static GameObject Lwo(string name, Kind type, Res resource, float value = 0, string recipe = "", Action<LittleWorldObject> flags = null,
        AnimationClipInfo[] clips = null, Action<GameObject> kind = null) => Engine.BuildAsset(() =>
    {
        // Every item gets gravity, a 0.3 box collider and a renderer before its LittleWorldObject.
        var g = Go(name);
        Add<GravityBody>(g);
        Add<BoxCollider>(g, c => c.radius = 0.3f);
        Add<MeshRenderer>(g);
        // A recipe is space-separated name:count pairs, each of which must hold a colon: "wood:2
        // stone:1" gives names [wood, stone] and counts ["2", "1"], kept as strings; an empty
        // recipe gives two empty lists.
        var parts = recipe.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(':')).ToList();
        var lwo = Add<LittleWorldObject>(g, l =>
        {
            l.name_lwo = name; l.type = type; l.resource_name = resource; l.resource_value = value;
            // Defaults for each item: a quantity of 1, stackable up to 10, an info key of name +
            // "_info" and a sprite named after the item.
            l.quantity = 1; l.stackable = true; l.stackable_quantity = 10;
            l.info_text = name + "_info"; l.inventoryImage = new Sprite { name = name };
            l.lwo_names_craft = parts.Select(p => p[0]).ToList();
            l.quantities_craft = parts.Select(p => p[1]).ToList();
        });
        // The flags run after the defaults so they can override them, e.g. stackable = false, and
        // before the pickup below so a placeable set here disables it.
        flags?.Invoke(lwo);
        Add<Item>(g);
        Add<AddItemInventoryImp>(g, a => a.enabled = !lwo.placeable);
        // No clips gives an empty list.
        Add<Animator>(g, a => a.clips = (clips ?? new AnimationClipInfo[0]).ToList());
        kind?.Invoke(g);
        Resources.Register(lwo_path, g);
        return g;
    });

    static void ItemPrefabs()
    {
        // The eat clip is shared by fruit and meds and sends EndAnimationEat when it ends.
        var eat = new[] { Clip("attack", "Attack", 0.5f, "EndAnimationEat") };
        Lwo("wood", Kind.resource, Res.wood);
        Lwo("stone", Kind.resource, Res.stone);
        // The axe's attack clip moves it 1.2 forward while it plays and sends no message.
        Lwo("stone_axe", Kind.tool, Res.none, 0, "wood:2 stone:1", l => { l.stackable = false; l.damage_wood = 10; l.damage_stone = 10; l.damage_enemy = 20; },
            new[] { Clip("attack", "Attack", 0.5f, null, new Vector3(0, 0, 1.2f)) }, g => Add<ToolWeaponDamage>(g));
        Lwo("fruit", Kind.resource, Res.food, 20, "", l => l.can_eat = true, eat, g => { Add<AudioSource>(g); Add<Food>(g); });
        // Both bottles share these three clips; inplace has length 0.
        var bottle = new[] { Clip("recharge", "Recharge", 0.5f, "EndAnimationRecharge"), Clip("drink", "Drink", 0.5f, "EndAnimationEat"), Clip("inplace", "Inplace", 0) };
        Lwo("bottle_of_water_empty", Kind.resource, Res.water, 0, "", l => l.can_use = true, bottle, g => Add<BottleOfWater>(g));
        Lwo("bottle_of_water_full", Kind.resource, Res.water, 30, "", l => l.can_use = true, bottle, g => Add<BottleOfWater>(g));
        Lwo("meds", Kind.resource, Res.none, 30, "", l => l.can_use = true, eat, g => Add<Meds>(g));
        // The tree is built after fruit because Prefab("fruit") must already find the registered
        // fruit; Prefab uses First, which throws when nothing matches.
        var tree = tree_prefab = Engine.BuildAsset(() =>
        {
            var g = Go("tree", null, default, "flora");
            Add<SphereCollider>(g, c => c.radius = 1f);
            Add<MeshRenderer>(g);
            Add<LittleWorldObject>(g, l => { l.name_lwo = "tree"; l.resource_name = Res.wood; l.divided_pieces_lwo = "wood"; });
            // A grown tree's end model is the tree itself.
            Add<GrowObject>(g, o => { o.can_grow = true; o.end_grow = 1.5f; o.end_model = g; });
            Add<Fruit>(g, f => f.fruit_prefab = Prefab("fruit"));
            return g;
        });
        // In the hands a seed is held down to the ground in front of the player, where a press plants it.
        Lwo("seed", Kind.resource, Res.plantae, 0, "", null, new[] { Clip("attack", "Attack", 0.5f, "UseItemMethod"), Clip("hands", "Hands", 0, null, new Vector3(0, -0.96f, 0.5f)) }, g =>
        {
            // The seed comes after the tree, whose asset it grows into; its GrowObject starts
            // disabled and the item is shrunk to 0.2.
            g.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            Add<Plantae>(g);
            Add<GrowObject>(g, o => { o.can_grow = true; o.can_model_change = true; o.end_model = tree; o.enabled = false; });
        });
        Lwo("arrow", Kind.weapon, Res.none, 0, "", l => { l.damage_wood = 5; l.damage_stone = 5; l.damage_enemy = 25; }, null, g => Add<Arrow>(g));
        Lwo("campfire", Kind.structure, Res.none, 0, "wood:3 stone:1", l => { l.stackable = false; l.placeable = true; l.damage_wood = 10; }, null, g =>
        {
            Add<Placeable>(g);
            Add<Campfire>(g);
            var fire = Go("fire", g.transform);
            Add<SphereCollider>(fire, c => { c.isTrigger = true; c.radius = 1f; });
            Add<Fire>(fire, f => { f.particle_system = Add<ParticleSystem>(fire); f.clight = Add<Light>(fire); });
        });
        Lwo("storage_box", Kind.structure, Res.none, 0, "wood:4", l => { l.stackable = false; l.placeable = true; }, null, g =>
        {
            Add<Placeable>(g);
            var box = Add<StorageBox>(g);
            var ui = Go("ui", g.transform);
            box.ui_anim = Add<Animator>(ui);
            box.player_place = Go("player-place", g.transform, new Vector3(0, 0, -2));
            var background = Go("background", ui.transform);
            Btn("close", background.transform, box, "CloseBox", null, "close");
            Btn("to-box", background.transform, box, "AStorageBox", null, "to_box");
            Btn("to-inventory", background.transform, box, "AInventario", null, "to_inventory");
            // Box buttons pass 1 to 10 and inventory buttons 11 to 20 through first + i - 1, e.g.
            // the inventory panel's item3 passes 13.
            foreach (var (panel, first) in new[] { ("box-panel", 1), ("inventory-panel", 11) })
            {
                var p = Go(panel, background.transform);
                for (int i = 1; i <= 10; i++)
                {
                    var item = Btn("item" + i, p.transform, box, "seleccionarItem", first + i - 1);
                    Add<UnityEngine.UI.Image>(Go("background", item.transform));
                    Label("name", item.transform);
                    Label("quantity", item.transform);
                }
            }
        });
    }

    /// <summary>A copy of an item prefab lying on the planet at (x, z) near the top.</summary>
    public static GameObject Place(string lwo, float x, float z, string name = null, float height = 0.3f)
    {
        // A copy is tagged "world_object" and named after the item unless a name is given.
        var g = UnityEngine.Object.Instantiate(Prefab(lwo), Surface(x, z, height), Quaternion.identity);
        g.name = name ?? lwo;
        g.tag = "world_object";
        return g;
    }

    static GameObject Prefab(string lwo) => Resources.LoadAll(lwo_path, typeof(GameObject)).Cast<GameObject>().First(p => p.name == lwo);

    /// <summary>
    /// Points along (x, R, z) from the centre, scaled to R + height, so small x and z land near the
    /// top: Surface(2, 0, 0.3) gives (2, 50, 0) / 50.04 × 50.3 ≈ (2.01, 50.26, 0).
    /// </summary>
    public static Vector3 Surface(float x, float z, float height) => new Vector3(x, planet_radius, z).normalized * (planet_radius + height);

    static void CraftItems(Craft craft)
    {
        foreach (var name in craftable)
        {
            // The number is read before the entry is added, so the entries pass 1, 2 and 3.
            var item = Btn("craft-" + name, craft.transform, craft, "selectItem", craft.items_ui.Count + 1);
            Add<UnityEngine.UI.Image>(Go("background", item.transform));
            Label(item.name + "_text", item.transform, name);
            craft.items_ui.Add(item.gameObject);
            craft.lwo_item_names.Add(name);
        }
    }
}
