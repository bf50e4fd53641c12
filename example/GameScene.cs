// The host's "game" scene and its prefabs, wired as the scene and prefab files would wire them; art is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Shared radius of the planet: it sizes the planet's SphereCollider, puts the player at y = 50
    /// + 0.5 = 50.5 so it starts just above that sphere, and is the base that Surface scales every
    /// placement from.
    /// </summary>
    public const float planet_radius = 50f;
    /// <summary>
    /// Built once per Start by RegisterPrefabs and handed by reference to every GameController that
    /// GameScene builds, so each game scene gets the same capsule and death screen.
    /// </summary>
    static GameObject dead_capsule, dead_ui;

    /// <summary>
    /// Looked up by name on each use, so it only gives the ground layer once Start has added layer
    /// 8 as "ground"; the planet is put on that layer and the player's grounded mask is built from
    /// it.
    /// </summary>
    static int Ground => LayerMask.NameToLayer("ground");

    /// <summary>
    /// A capsule is a root at the given position with a child "cubo-normal-invertida" and, under
    /// that, a "player-place" object at its origin; the dead capsule and the menu capsule share
    /// this shape and differ only in name and height.
    /// </summary>
    static GameObject Capsule(string name, Vector3 position)
    {
        var capsule = Go(name, null, position);
        Go("player-place", Go("cubo-normal-invertida", capsule.transform).transform);
        return capsule;
    }

    /// <summary>
    /// Called from Start before any scene loads: the game scene's placements and world objects look
    /// item prefabs up by name, so those must already be registered.
    /// </summary>
    static void RegisterPrefabs()
    {
        ItemPrefabs();
        // The dead capsule sits at y = 400, above the menu capsule at 200 and far above the
        // planet's surface at 50.
        dead_capsule = Engine.BuildAsset(() => Capsule("DeadCapsule", new Vector3(0, 400, 0)));
        dead_ui = Engine.BuildAsset(() =>
        {
            var ui = Go("DeadUI");
            var menu = Go("Menu", ui.transform);
            // The two button labels are named "label", which doesn't end in "_i18n", so Label
            // leaves them out of the scene list and they reach translation through this i18nObject
            // instead; the buttons get no listener because their target is null.
            Add<i18nObject>(ui, o => o.ui_i18n_objects = new List<Text>
            {
                Label("label", Btn("restart", menu.transform, null, null).transform, "restart"),
                Label("label", Btn("exit", menu.transform, null, null).transform, "exit")
            });
            // A days counter: an empty "val" text under Menu/Title/days.
            Label("val", Go("days", Go("Title", menu.transform).transform).transform);
            return ui;
        });
    }

    /// <summary>
    /// Order matters here in three places: the shared label list is cleared first and handed over
    /// last, World runs before DeveloperTools, which finds "rock" by name, and Events runs after
    /// every button exists.
    /// </summary>
    static void GameScene()
    {
        // Every Label whose name ends in "_i18n" is appended to this shared list; clearing it
        // keeps the menu's or loading screen's labels out of this scene's I18n at the end.
        i18n_texts.Clear();
        var gc = Go("GameController");
        // The manager starts with empty name and prefab lists and with get_prefabs set.
        Add<LWOManager>(gc, m => { m.lwo_names = new List<string>(); m.prefabs = new List<GameObject>(); m.get_prefabs = true; });
        var i18n = Translations(gc);
        Add<UnityAds>(gc);
        VR(gc);
        // Its sun and character are filled in further down, once those objects exist.
        var cycle = Add<DayNightCycle>(gc);
        Add<Respawn>(gc, r => { r.respawn_prefabs = new List<GameObject>(); r.resp_pos = new List<Vector3>(); });
        Add<SavedGame>(gc);
        Add<LevelController>(gc);
        var quality = Add<QualitySettingsController>(gc);
        // Kept as the target of the pause and settings buttons and to receive the menus and
        // capsules at the end.
        var game = Add<GameController>(gc);

        // The planet sits at the origin, tagged "Planet" and on the ground layer, the layer the
        // player's groundedMask selects.
        var planet = Go("Planet", null, Vector3.zero, "Planet", Ground);
        Add<SphereCollider>(planet, c => c.radius = planet_radius);
        Add<GravityAttractor>(planet);
        var sun = Go("Sun", null, new Vector3(0, 300, 0));
        Add<Light>(sun);

        var fp = Go("FP", null, new Vector3(0, planet_radius + 0.5f, 0), "Player");
        Add<SphereCollider>(fp);
        // groundedMask is a bit mask, not a layer index: with ground on layer 8 it is 1 << 8 =
        // 256, which selects that layer alone.
        Add<FirstPersonController>(fp, f => { f.groundedMask = 1 << Ground; f.actionTrigger = true; });
        Add<NaturalWalking>(fp);
        var metabolism = Add<Metabolismo>(fp);
        Add<Animator>(fp);
        // The camera is 0.8 above the player's origin; the hands and reticle are its children so
        // they turn with the view.
        var cam = Go("Main Camera", fp.transform, new Vector3(0, 0.8f, 0), "MainCamera");
        Add<Camera>(cam);
        var hands = Go("hands", cam.transform, new Vector3(0.3f, -0.3f, 0.1f), "hands");
        Add<GvrReticlePointer>(Go("reticle", cam.transform, new Vector3(0, 0, 1), "reticle"));
        // A point 1 up and 2 ahead of the player; it is the inventory canvas's FixRotation target
        // and is also handed to the GameController as UITarget.
        var ui_target = Go("UITarget", fp.transform, new Vector3(0, 1, 2));
        cycle.sol = sun.transform;
        cycle.character = fp.transform;

        var hud = Go("HUD", cam.transform);
        // The three texts start at "100"; the bars are separate sliders with no start value set
        // here.
        metabolism.vidaUI = Label("health", hud.transform, "100");
        metabolism.alimentacionUI = Label("food", hud.transform, "100");
        metabolism.hidratacionUI = Label("water", hud.transform, "100");
        metabolism.health_ui = Bar("health-bar", hud.transform);
        metabolism.food_ui = Bar("food-bar", hud.transform);
        metabolism.water_ui = Bar("water-bar", hud.transform);
        var fps = Go("FPS", hud.transform);
        Label("fps", fps.transform, "50 fps");

        // The inventory canvas is a root object, not a child of the player; its FixRotation
        // targets UITarget.
        var iui = Go("InventarioUI");
        Add<Canvas>(iui);
        Add<GvrPointerGraphicRaycaster>(iui);
        Add<Animator>(iui);
        Add<FixRotation>(iui, f => f.target = ui_target.transform);
        Add<InventarioUI>(iui);
        var inv = Go("Inventario", iui.transform);
        var inventory = Add<InventorySystem>(inv, s => s.slots = new List<Slot>());
        var imp = Add<InventorySystemImp>(inv, i => i.hands_target = hands);
        // Each slot is a button whose click calls the inventory implementation's SelectSlot with
        // the slot's index, with a weight capacity of 10 and empty name and quantity texts.
        Slot MakeSlot(string name, int index)
        {
            var button = Btn(name, inv.transform, imp, "SelectSlot", index);
            return Add<Slot>(button.gameObject, s =>
            {
                s.weight_capacity = 10;
                s.item_name = Label("name", button.transform);
                s.item_quantity = Label("quantity", button.transform);
            });
        }
        // Index 0 is the hands slot, held in slot_in_use and not in the list; slots 1 to 9 go into
        // the list, so a slot clicked with index i sits at list position i - 1, e.g. slot9 at 8.
        inventory.slot_in_use = MakeSlot("hands", 0);
        for (int i = 1; i <= 9; i++) inventory.slots.Add(MakeSlot("slot" + i, i));
        var info = Go("info", iui.transform);
        imp.info_image = Add<Image>(Go("picture", info.transform));
        imp.info_text = Label("description", info.transform);
        Btn("equip", info.transform, imp, "EquipItem", null, "equip");
        Btn("drop", info.transform, imp, "DropSelectedItem", null, "drop");
        // Use goes to the InventorySystem, while equip and drop go to its implementation.
        Btn("use", info.transform, inventory, "UseItem", null, "use");
        CraftPanel(iui.transform);

        var pause = Go("PauseMenu");
        // resume is kept because the event system selects it first at the end of the scene.
        var resume = Btn("resume", pause.transform, game, "Pause", null, "resume");
        // The settings buttons pass a number to Settings: graphics passes 1, game-settings 2, and
        // each back button 0.
        Btn("graphics", pause.transform, game, "Settings", 1, "graphics");
        Btn("game-settings", pause.transform, game, "Settings", 2, "game_settings");
        Btn("exit", pause.transform, game, "Exit", null, "exit");
        Btn("save", pause.transform, gc.GetComponent<SavedGame>(), "Save", null, "save");
        // Runs once the five pause buttons exist, so exactly those five get StartButtonInGame;
        // their labels are children of the buttons, not of the menu, and are skipped.
        foreach (Transform b in pause.transform) Add<StartButtonInGame>(b.gameObject);

        var graphics = Go("GraphicsSettings");
        // Only the three quality buttons are handed to QualitySettingsUI; the shadow buttons below
        // are wired to the quality controller but not referenced by it.
        Add<QualitySettingsUI>(graphics, q =>
        {
            q.fastest = Btn("fastest", graphics.transform, quality, "setQualityLevel", 0, "fastest");
            q.fast = Btn("fast", graphics.transform, quality, "setQualityLevel", 1, "fast");
            q.simple = Btn("simple", graphics.transform, quality, "setQualityLevel", 2, "simple");
        });
        Btn("no-shadows", graphics.transform, quality, "setShadows", 0, "no_shadows");
        Btn("hard-shadows", graphics.transform, quality, "setShadows", 1, "hard_shadows");
        Btn("all-shadows", graphics.transform, quality, "setShadows", 2, "all_shadows");
        Btn("back", graphics.transform, game, "Settings", 0, "back");

        var settings = Go("GameSettings");
        // The four switches start off, as Tog defaults to false.
        game.fpsSwitch = Tog("fps", settings.transform);
        game.inventorySwitch = Tog("inventory-hold", settings.transform);
        game.naturalWalkSwitch = Tog("natural-walk", settings.transform);
        game.joystickWalkSwitch = Tog("joystick-walk", settings.transform);
        Btn("back", settings.transform, game, "Settings", 0, "back");

        game.pause_menu = pause;
        game.graph_settings_menu = graphics;
        game.game_settings_menu = settings;
        game.inventory_menuui = iui;
        game.UITarget = ui_target;
        game.fps_go = fps;
        // The menu capsule is built into the scene at y = 200, while the dead capsule and death
        // screen are the shared assets from RegisterPrefabs.
        game.menu_capsule = Capsule("MenuCapsule", new Vector3(0, 200, 0));
        game.DeadCapsule = dead_capsule;
        game.deadui = dead_ui;
        // The pause, graphics and settings menus and the menu capsule start hidden; the HUD and
        // inventory canvas stay active.
        foreach (var g in new[] { pause, graphics, settings, game.menu_capsule }) g.SetActive(false);
        // Copies of the same item get distinct names such as "wood (1)" so commands that find
        // objects by name can reach each one; all lie 0.3 above the surface near the top.
        Place("wood", 2, 0);
        Place("wood", 2, 1, "wood (1)");
        Place("stone", 2, -1);
        Place("stone", 3, -1, "stone (1)");
        Place("stone_axe", 3, 1);
        Place("fruit", 3, 0);
        Place("bottle_of_water_empty", 2.5f, -2);
        Place("meds", 2.5f, 2);
        Place("arrow", 1.5f, 2.5f);
        // Must precede DeveloperTools, which finds the rock that World makes.
        World(gc.GetComponent<Respawn>());
        Npc(fp.transform);
        DeveloperTools(planet);
        Events(resume.gameObject);
        // Handed over last, after every Label of this scene, the craft panel's included, has been
        // made.
        i18n.i18n_txt.AddRange(i18n_texts);
    }

    /// <summary>What the world jobs act on: a tree, a rock, a water surface, a seed spawner and the respawn places.</summary>
    static void World(Respawn respawn)
    {
        // The tree is a copy of the asset ItemPrefabs built, 1 above the surface at x 0, z 4.5:
        // Surface gives (0, 50, 4.5) normalized times 51.
        UnityEngine.Object.Instantiate(tree_prefab, Surface(0, 4.5f, 1), Quaternion.identity).name = "tree";
        var rock = Go("rock", null, Surface(-3, 4.5f, 0.8f));
        Add<MeshFilter>(rock);
        Add<MeshCollider>(rock, c => c.radius = 0.8f);
        // The rock is a resource of 100 stone whose pieces are the "stone" item.
        Add<LittleWorldObject>(rock, l => { l.name_lwo = "rock"; l.resource_name = LittleWorldObject.lwo_resource_name.stone; l.resource_value = 100; l.divided_pieces_lwo = "stone"; });
        Add<MiningResource>(rock, m =>
        {
            m.piece_prefab = Prefab("stone");
            m.parts = new List<GameObject>();
            // Four child parts, each with its own named mesh.
            for (int i = 1; i <= 4; i++) m.parts.Add(Go("part" + i, rock.transform));
            foreach (var part in m.parts) Add<MeshFilter>(part, f => f.sharedMesh = new Mesh { name = part.name });
        });
        // A trigger sphere of radius 1 on the surface at z -4, on layer 4.
        Add<SphereCollider>(Go("Water", null, Surface(0, -4, 0), null, 4), c => { c.radius = 1f; c.isTrigger = true; });
        // The spawner's item is the seed prefab, with a 2-day expiry and no random period or
        // scale.
        Add<Seed>(Go("SeedSpawner", null, Surface(-3, 4, 0)), s => { s.lwo = Prefab("seed"); s.expiration_days = 2; s.randomize_period = false; s.randomize_scale = false; });
        // Three prefabs and three positions are added, each list in the order written; the
        // positions are 0.3 above the surface at (10, 10), (-10, 10) and (10, -10).
        respawn.respawn_prefabs.AddRange(new[] { "wood", "stone", "fruit" }.Select(Prefab));
        respawn.resp_pos.AddRange(new[] { Surface(10, 10, 0.3f), Surface(-10, 10, 0.3f), Surface(10, -10, 0.3f) });
    }

    static void Npc(Transform player)
    {
        // The NPC starts 0.5 above the surface at (-6, 6) with a kinematic body without gravity,
        // so physics doesn't move it; its agent stops 0.5 short of a destination, and it has no
        // patrol points and takes the player as its target.
        var npc = Go("NPC", null, Surface(-6, 6, 0.5f));
        Add<SphereCollider>(npc);
        Add<Rigidbody>(npc, r => { r.isKinematic = true; r.useGravity = false; });
        Add<Animator>(npc);
        Add<UnityEngine.AI.NavMeshAgent>(npc, a => a.stoppingDistance = 0.5f);
        Add<NPC_AI>(npc, n => { n.patrol_points = new List<Vector3>(); n.attack_distance = 2; n.target = player; });
    }

    /// <summary>Each developer tool where it acts.</summary>
    static void DeveloperTools(GameObject planet)
    {
        // The planet gets a named empty mesh next to its NavMeshSourceTag.
        Add<MeshFilter>(planet, f => f.sharedMesh = new Mesh { name = "planet" });
        Add<NavMeshSourceTag>(planet);
        // GameObject.Find needs the rock that World made; run before World, it finds nothing and
        // adding a component to that null fails.
        Add<RandomizeScale>(GameObject.Find("rock"));
        Add<lwotest>(Go("lwotest"), t => t.lwo_name = "wood");

        // A kinematic trigger with the Test script, and half a unit beside it a collider tagged
        // "wood".
        var sensor = Go("WoodSensor", null, Surface(6, -6, 0.5f));
        Add<SphereCollider>(sensor, c => c.isTrigger = true);
        Add<Rigidbody>(sensor, r => { r.isKinematic = true; r.useGravity = false; });
        Add<Test>(sensor);
        Add<SphereCollider>(Go("log", null, Surface(6.5f, -6, 0.5f), "wood"));

        // The validator sits 0.5 below the surface at (-6, -6) and gets a sphere collider of
        // radius 1.
        Add<TerrainValidator>(Go("TerrainValidator", null, Surface(-6, -6, -0.5f))).gameObject.AddComponent<SphereCollider>().radius = 1;

        // The pulled object is made as a child at local (5, 0, 0) only to place it;
        // SetParent(null) keeps its world position, (5, 150, 0), and makes it a root.
        var attractor = Go("Attractor", null, new Vector3(0, 150, 0));
        var pulled = Go("Attracted", attractor.transform, new Vector3(5, 0, 0));
        pulled.transform.SetParent(null);
        Add<Rigidbody>(pulled, r => r.useGravity = false);
        Add<Attracted>(attractor, a => a.attracted = pulled);

        // A second body with its own camera 0.8 up, 150 below the origin, far from the planet and
        // the player.
        var body = Go("OldPlayer", null, new Vector3(0, -150, 0));
        Add<Rigidbody>(body, r => r.useGravity = false);
        Add<FPController>(body, f => f.cm = Add<Camera>(Go("camera", body.transform, new Vector3(0, 0.8f, 0))));

        var debugger = Go("Debugger");
        // DebuggerText gets its own object and a text label under it.
        Add<DebuggerText>(debugger, d => { d.go = debugger; d.ui_text = Label("text", debugger.transform); });
    }

    static void CraftPanel(Transform parent)
    {
        var panel = Go("Craft", parent);
        // Both lists start empty so CraftItems can fill them in step.
        var craft = Add<Craft>(panel, c => { c.items_ui = new List<GameObject>(); c.lwo_item_names = new List<string>(); });
        CraftItems(craft);
        Add<i18nObject>(panel, o => o.ui_i18n_objects = new List<Text> { Label("title", panel.transform, "craft") });
        // Each craft entry's text is found by its button name plus "_text", the name CraftItems
        // gives it: "craft-stone_axe" has "craft-stone_axe_text". These names don't end in
        // "_i18n", so they reach translation through this i18nObject, not the scene list.
        panel.GetComponent<i18nObject>().ui_i18n_objects.AddRange(craft.items_ui.Select(i => i.transform.Find(i.name + "_text").GetComponent<Text>()));
        craft.info_image = Add<Image>(Go("picture", panel.transform));
        craft.info_text = Label("recipe", panel.transform);
        craft.btn_craft = Btn("craft", panel.transform, craft, "craft", null, "craft");
        // The craft button starts disabled.
        craft.btn_craft.interactable = false;
    }
}
