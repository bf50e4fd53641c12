/*
 * Checks the inventory after entering the game, through its UI and through the InventorySystem
 * calls: stacking on pickup, opening, equipping, describing, dropping and using items, recipes and
 * crafting from split stacks, dropping more than a stack and a full inventory. Items are picked up
 * by clicking scene objects, through Pick when their quantity must be set first; results are read
 * from slots, CountItem, UI texts and the objects left in the world.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The inventory and crafting, and the stacking rules the pickup and crafting rest on.</summary>
public class InventoryTests : GameTest
{

    public InventoryTests() => ToGame();

    /// <summary>
    /// Setting the world item's quantity before clicking it makes the picked stack size exact.
    /// </summary>
    static void Pick(string item, int quantity)
    {
        Get<Item>(item).quantity = quantity;
        Click(item);
    }

    [Fact]
    public void Picked_up_items_of_one_name_fill_a_stack_then_the_next_slot()
    {
        Pick("wood", 2);
        Pick("wood (1)", 11);
        // The 11 picked wood are expected to split as 1 topping the first stack up to 3 and 10 in
        // the next slot, 13 in all, and the clicked object must be gone from the world.
        Assert.Equal(3, Inventory.slots[0].item.quantity);
        Assert.Equal(10, Inventory.slots[1].item.quantity);
        Assert.Equal(13, Inventory.CountItem("wood"));
        Assert.False(Find("wood (1)"));
    }

    [Fact]
    public void Inventory_opens_picks_up_selects_equips_drops_and_uses()
    {
        Do("key Joystick1Button4");
        Assert.True(Inventory.isOpen);
        Assert.True(Get<FixRotation>("InventarioUI").isOpen);
        Do("key Joystick1Button4");
        Assert.False(Inventory.isOpen);
        // Holding Mouse0 for 3.1 must open the inventory as well, and a second of forward walking
        // must close it.
        Do("hold Mouse0 3.1");
        Assert.True(Inventory.isOpen);
        Do("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.False(Inventory.isOpen);
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        // Equipping from slot1 here must log no line containing Error.
        Assert.Equal(0, Count("Error"));

        Click("stone_axe");
        Click("fruit");
        Click("InventarioUI/Inventario/slot2");
        Assert.Equal("Eat it to lose your hunger.", Get<Text>("InventarioUI/info/description").text);
        Assert.Equal("fruit", Get<Image>("InventarioUI/info/picture").overrideSprite.name);
        Click("InventarioUI/Inventario/slot1");
        Click("InventarioUI/info/equip");
        var hands = Find("FP/Main Camera/hands").transform;
        Assert.Equal("stone_axe", hands.GetChild(0).GetComponent<Item>().item_name);
        // The equipped axe must be the first child of hands and sit on the hands layer.
        Assert.Equal(LayerMask.NameToLayer("hands"), hands.GetChild(0).gameObject.layer);
        var swing = hands.GetChild(0).GetComponent<Animator>();
        // Joystick1Button4 toggles the inventory as checked above, so the same swing press must
        // start no Attack state in one toggle state and an Attack state after the next toggle.
        Do("key Joystick1Button4", "key Joystick1Button0");
        Assert.False(swing.GetCurrentAnimatorStateInfo(0).IsTag("Attack"));
        Do("key Joystick1Button4", "key Joystick1Button0");
        Assert.True(swing.GetCurrentAnimatorStateInfo(0).IsTag("Attack"));

        Click("InventarioUI/Inventario/slot2");
        Click("InventarioUI/info/drop");
        Assert.Equal(0, Inventory.CountItem("fruit"));
        Assert.Equal("", Get<Text>("InventarioUI/Inventario/slot2/name").text);
        var dropped = GameObject.FindObjectsOfType<Food>().Single().gameObject;
        Do("wait 3");
        // Within 3 seconds the dropped fruit must rest no more than 0.35 above the planet radius,
        // measured as its distance from the origin.
        Assert.InRange(dropped.transform.position.magnitude, Host.planet_radius, Host.planet_radius + 0.35f);

        // Use must leave the hands empty and enable AddItemInventoryImp on the single
        // ToolWeaponDamage object.
        Click("InventarioUI/info/use");
        Assert.Equal(0, hands.childCount);
        Assert.True(GameObject.FindObjectsOfType<ToolWeaponDamage>().Single().GetComponent<AddItemInventoryImp>().enabled);
    }

    [Fact]
    public void A_recipe_lists_its_ingredients_and_crafting_takes_them()
    {
        Click("InventarioUI/Craft/craft-stone_axe");
        var recipe = Get<Text>("InventarioUI/Craft/recipe");
        // Without ingredients the recipe lists each one as name, x and count on its own line, in
        // red, and the craft button is disabled.
        Assert.Equal("Wood x 2\nStone x 1\n", recipe.text);
        Assert.Equal(Color.red, recipe.color);
        Assert.False(Get<Button>("InventarioUI/Craft/craft").interactable);
        Click("InventarioUI/Craft/craft-stone_axe");
        Click("wood");
        Click("wood (1)");
        Click("stone");
        // The recipe is selected again after the pickups so the craft button reflects the new
        // inventory.
        Click("InventarioUI/Craft/craft-stone_axe");
        Assert.True(Get<Button>("InventarioUI/Craft/craft").interactable);
        Click("InventarioUI/Craft/craft");
        Assert.Equal(1, Inventory.CountItem("stone_axe"));
        Assert.Equal(0, Inventory.CountItem("wood") + Inventory.CountItem("stone"));
    }

    [Fact]
    public void Crafting_takes_exactly_the_recipe_from_ingredients_split_over_two_slots()
    {
        Pick("wood", 2);
        Pick("wood (1)", 10);
        Click("stone");
        Click("InventarioUI/Craft/craft-campfire");
        Click("InventarioUI/Craft/craft");
        Do("wait 0.1");
        // 2 + 10 = 12 wood less the 3 the campfire takes leaves 9, so exactly the recipe is taken
        // across both slots, and no wood object may remain in the world.
        Assert.Equal(9, Inventory.CountItem("wood"));
        Assert.Equal(1, Inventory.CountItem("campfire"));
        Assert.Equal(0, GameObject.FindObjectsOfType<Item>().Count(i => i.item_name == "wood"));
    }

    [Fact]
    public void Dropping_more_than_a_stack_drops_the_whole_stack()
    {
        Pick("wood", 4);
        // Asking to drop 6 from a stack of 4 must drop a copy holding all 4 and free the slot.
        var copy = Inventory.Drop(Inventory.slots[0], 6);
        Assert.Equal(4, copy.GetComponent<Item>().quantity);
        Assert.True(Inventory.slots[0].isFree());
    }

    [Fact]
    public void A_full_inventory_leaves_the_item_in_the_world()
    {
        // Every slot is filled with a placed axe first, so clicking the wood finds no room: the
        // original object is gone and a wood(Clone) must lie within 2 units of the inventory.
        foreach (var slot in Inventory.slots) Inventory.Grab(Host.Place("stone_axe", 3, 3).GetComponent<Item>(), slot);
        Click("wood");
        Do("wait 0.1");
        Assert.Equal(0, Inventory.CountItem("wood"));
        Assert.False(Find("wood"));
        Assert.True(Vector3.Distance(Find("wood(Clone)").transform.position, Inventory.transform.position) < 2);
    }
}
