/*
 * Connects the generic inventory to the castaway's scene. It installs the open, close and use
 * callbacks on the InventorySystem, shows the selected slot on an info panel, and moves the in-use
 * item onto or off a hands anchor. SetComponents switches an item object between being held,
 * hidden or loose in the world. Drops and uses go through InventorySystem.Drop, which returns a
 * new copy, and then refresh Craft's selection. AddItemInventoryImp fills an Item from a
 * LittleWorldObject so world objects can be grabbed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class InventorySystemImp : MonoBehaviour
{
    public GameObject hands_target;
    public InventorySystem inventory;
    public NaturalWalking naturalWalking;
    public FixRotation fixRotation;
    public Animator animator;

    public GameObject inventarioUI;
    public Image info_image;
    public Text info_text;

    I18n i18n;

    public static InventorySystemImp instance;

    private void Awake()
    {
        instance = instance == null ? this : instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        inventory = GetComponent<InventorySystem>();

        inventarioUI = gameObject.transform.parent.gameObject;
        fixRotation = inventarioUI.GetComponent<FixRotation>();
        animator = inventarioUI.GetComponent<Animator>();

        naturalWalking = NaturalWalking.instance;

        // Until these delegates are set, Open and Close only flip isOpen and UseItem does nothing.
        inventory.OpenMethod = new Action(OpenMethod);
        inventory.CloseMethod = new Action(CloseMethod);
        inventory.UseItemMethod = new Action(UseItemMethod);

        i18n = I18n.instance;
    }

    //selecting a slot
    public void SelectSlot(int index)
    { 
        //selecting slot within the inventory size range
        if (index > 0 && index <= inventory.slots.Count)
        {
            // The index is 1-based: SelectSlot(1) picks slots[0]. 0 clears the selection, and any
            // other value, negative or past Count, changes nothing.
            inventory.selected_slot = inventory.slots[index - 1];
            UpdateInfoUI();
        }

        //deselecting slot
        if (index == 0)
        {
            inventory.selected_slot = null;
            UpdateInfoUI();
        }
    }

    //equip selected slot
    public void EquipItem() {
        
        //checking if selected slot exists
        if (inventory.selected_slot != null)
        {
            // The selected item moves into slot_in_use and what was in use moves back to the
            // selected slot. The hands are then redrawn from slot_in_use.
            inventory.SwapItems(inventory.selected_slot, inventory.slot_in_use);
            inventory.selected_slot = null;
            UpdateInfoUI();
            CheckItemOnHands();
        }

    }

    //updating the information board
    void UpdateInfoUI() {
        if (inventory.selected_slot != null && inventory.selected_slot.item)
        {
            if (info_image != null)
            {
                info_image.overrideSprite = inventory.selected_slot.item.picture;
            }

            
            if (info_text != null)
            {
                // The description is used as a key for the translation lookup.
                info_text.text = i18n.Get(inventory.selected_slot.item.item_description);
            }

        }
        else {
            if (info_image != null) info_image.overrideSprite = inventory.empty_slot;
            if (info_text != null) info_text.text = string.Empty;
        }
    }

    //open inventory
    void OpenMethod() {
        naturalWalking.enabled = false;
        fixRotation.isOpen = true;
        animator.SetBool("Open", true);
    }

    //close inventory
    void CloseMethod()
    {
        // Walking is restored from the saved preference, which counts as on unless it is stored as
        // 0.
        naturalWalking.enabled = PlayerPrefs.GetInt("natural_walk_and_jump", 1) != 0;
        fixRotation.isOpen = false;
        animator.SetBool("Open", false);
    }

    //show equiped item on the hands of the castaway
    void CheckItemOnHands() {
        if (inventory.slot_in_use.item != null)
        {
            ShowItemOnHands();
        }
        else {
            // With nothing in use, the object still parented to the hands, if there is one, is
            // detached and hidden.
            GameObject go = hands_target.transform.childCount > 0 ? hands_target.transform.GetChild(0).gameObject : null;
            if (go) ShowItemOnHands(false,go);
        }
    }


    void ShowItemOnHands(bool val = true, GameObject go = null) {


        // When showing an item, whatever the hands already hold is hidden first, so only one
        // object stays parented there.
        if (val && hands_target.transform.childCount > 0) {
            ShowItemOnHands(false, hands_target.transform.GetChild(0).gameObject);
        }


        go = !go ? inventory.slot_in_use.item.gameObject : go;

        go.transform.SetParent(val ? hands_target.transform : null);
        go.transform.SetPositionAndRotation(hands_target.transform.position, hands_target.transform.rotation);
        SetComponents(go, val ? 0 : 1);
    }

    void SetComponents(GameObject go, int mode =0) {
        
        if (go)
        {
            Animator animator = go.GetComponent<Animator>();
            AddItemInventoryImp item_inventory = go.GetComponent<AddItemInventoryImp>();
            GravityBody gravity = go.GetComponent<GravityBody>();

            // Mode 0 holds the object in the hands, 1 hides it, and 2 leaves it loose. Only mode 1
            // deactivates the object and only mode 0 keeps its animator running, while modes 1 and
            // 2 re-enable pickup and gravity.
            bool isActive = mode == 1 ? false : true;
            go.SetActive(isActive);

            if (animator)
            {
                animator.enabled = mode == 0 ? true : false;
                animator.SetBool("hands", mode == 0 ? true : false);
            }
            else {
                // Objects without an Animator get UseItemMethod as their after-action callback,
                // whatever the mode.
                go.GetComponent<LittleWorldObject>().afterActionMethod = new Action(UseItemMethod);
            }

            if (item_inventory) {
                item_inventory.enabled = mode == 0 ? false : true;
            }

            if (gravity) {
                gravity.enabled = mode == 0 ? false : true;
            }

            go.layer = LayerMask.NameToLayer(mode == 0 ? "hands" : "Default");
        }
    }

    public void DropSelectedItem() {

        // The whole selected stack is dropped loose into the world, and deselecting afterwards
        // clears the info panel.
        SetComponents(inventory.DropSelected(), 2);
        SelectSlot(0);
        Craft.instance.refreshSelected();
    }

    public void UseItemMethod() {
        if (inventory.slot_in_use.item)
        {
            LittleWorldObject world_object = inventory.slot_in_use.item.gameObject.GetComponent<LittleWorldObject>();

            GameObject go;
            // Usable, edible or plant items are consumed one at a time: from a stack of 3, one
            // unit is dropped and its copy destroyed, leaving 2. Anything else has its whole stack
            // dropped loose.
            if (world_object.can_use || world_object.can_eat || world_object.resource_name == LittleWorldObject.lwo_resource_name.plantae)
            {
                go = inventory.Drop(inventory.slot_in_use, 1);
                Destroy(go);
            }
            else {
                go = inventory.Drop(inventory.slot_in_use);
                SetComponents(go, 2);
            }

            Craft.instance.refreshSelected();
        }
    }


}
//Item on the world, set up for the castaway's inventory from its LittleWorldObject
public class AddItemInventoryImp : AddItem
{
    void Awake()
    {
        // Running in Awake fills the Item before AddItem's Start and before any click can call
        // Grab.
        SetItem(GetComponent<LittleWorldObject>());
    }

    public void SetItem(LittleWorldObject lwo)
    {
        item = GetComponent<Item>();
        item.item_name = lwo.name_lwo;
        item.item_description = lwo.info_text;
        item.picture = lwo.inventoryImage;
        item.stackable = lwo.stackable;
        item.quantity = lwo.quantity;
        // GetClone instantiates this prefab, so drops and split stacks come from the manager's
        // object for this name.
        item.prefab = LWOManager.instance.getLWO(lwo.name_lwo);
        inventory = InventorySystem.instance;
    }
}

//Method To Execute
public static class ItemMethods
{
    /// <summary>
    /// Item.OnValidate stores the returned delegate as StateNoneMethod, so CheckState runs it while
    /// an item's state is none.
    /// </summary>
    public static Action SetState (GameObject gameObject, bool active) {

        return new Action(SetComponents);
    }

    public static void SetComponents() { 
    
    }
}
