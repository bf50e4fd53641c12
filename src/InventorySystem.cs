using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public class InventorySystem : MonoBehaviour
{
    //Slots
    public Slot slot_in_use;
    public Slot selected_slot;
    public List<Slot> slots;
    public Sprite empty_slot;


    //Action button key
    public KeyCode action_button;


    //Opening and closing inventory
    public bool isOpen;

    //Opening a closing methods
    public Action OpenMethod;
    public Action CloseMethod;


    public Action UseItemMethod;


    //Instance variable
    public static InventorySystem instance;


    private void Awake()
    {
        instance = this;
    }

    //Update
    void Update()
    {
        // GetKeyUp fires once per press, on release, so holding the key does not toggle
        // repeatedly.
        if (Input.GetKeyUp(action_button))
        {
            Action();
        }
    }

    //The Action transfer the method to open or close inventory
    public void Action()
    {

        if (isOpen)
        {
            Close();
        }
        else
        {
            Open();
        }

    }

    //method to open inventory
    public void Open()
    {
        // isOpen changes before the callback runs, so callbacks see the new state.
        isOpen = true;

        if (OpenMethod != null)
        {
            OpenMethod();
        }
    }

    //method to close inventory
    public void Close()
    {
        isOpen = false;

        if (CloseMethod != null)
        {
            CloseMethod();
        }
    }



    //Drop item
    public GameObject Drop(Slot selected_slot, int quantity= -1)
    {
        // A quantity of -1, or more than the stack holds, means the whole stack. With a stack of 5,
        // Drop(slot, 2) returns a new object holding 2 at this inventory's position and leaves 3 in
        // the slot. Drop(slot) returns all 5 and frees the slot. The slot must hold an item.
        if (selected_slot != null)
        {
            // The copy is made before TookItem because emptying the slot calls SetFree, which
            // destroys the slot's own item object.
            Item item = selected_slot.item.GetClone();

            if (quantity == -1 || quantity > selected_slot.item.quantity)
                quantity = selected_slot.item.quantity;

            if (selected_slot.TookItem(quantity))
                item.quantity = quantity;

            selected_slot.UpdateUI();
            item.gameObject.transform.position = this.transform.position;
            item.gameObject.SetActive(true);

            return item.gameObject;
        }
        else
            return null;
    }

    //Drop item Using selected_slot Atribute
    public GameObject Drop(int quantity = -1)
    {
        GameObject go = null;

        if (selected_slot != null)
            go = Drop(selected_slot, quantity);

        return go;
    }

    public GameObject DropSelected(int quantity = -1)
    {
        if (selected_slot != null)
            return Drop(selected_slot, quantity);
        else
            return null;
    }

    //Grab item
    public void Grab( Item item, Slot slot = null)
    {
        //We foud a slot to add the item
        Item excess = null;

        // A slot with the same item_name that can take the whole quantity is preferred; otherwise
        // the first empty slot is used.
        if (slot == null)
        {
            Slot stack_slot = FindSlot(item, item.quantity, Item.EqualsCriteria.equals_name);

            if (stack_slot == null)
            {
                
                //exclusively empty slot
                Slot free_slot = FindSlot(null, item.quantity, Item.EqualsCriteria.equals_exactly);

                if (free_slot != null)
                {
                    slot = free_slot;
                }
            }
            else
            {
                slot = stack_slot;
            }
        }


        if (slot != null)
        {
            excess = slot.AddItem(item);

            //We need to take the item in this case.
            
            if (excess != null)
            {
                // Units beyond the slot's capacity come back as a new object and are placed by
                // another Grab, so they can spread over several slots.
                Grab(excess);
                
            }
            
            
        }
        else {
            //Fail to add the item: a copy holding it is left at this inventory's position, as Drop does
            item.GetClone(-1, Item.EqualsCriteria.equals_name).transform.position = this.transform.position;
        }

        // This still reaches an object that AddItem destroyed, because Unity defers Destroy to the
        // end of the frame. What is taken leaves its old parent, so it is not destroyed with it.
        item.transform.SetParent(null);
        item.gameObject.SetActive(false);

    }

    //find an empty slot
    Slot FindSlot(Item item = null, int quantity =-1, Item.EqualsCriteria criteria = Item.EqualsCriteria.equals_exactly)
    {
        // With item null this returns the first empty slot. Otherwise it returns the first
        // occupied match with at least quantity free spaces, or any match when quantity is -1. A
        // null item must go with equals_exactly. Returns null when nothing fits.
        Slot slot_found = null;

        foreach (Slot slot in slots)
        {
            if (slot.isFree() && item == null)
            {
                slot_found = slot;
                break;
            }
            else if (!slot.isFree())
            {
                if (slot.item.EqualsItem(item, criteria))
                {
                    if (quantity != -1)
                    {
                        if (slot.FreeSpaces() >= quantity) {

                            slot_found = slot;
                            break;
                        }
                    }
                    else {

                        slot_found = slot;
                        break;
                    }
                }
            }
        }

        return slot_found;
    }

    /// <summary>
    /// One object holding all that was taken is returned: the recursive call takes the rest from
    /// the next matching slots, and its quantity is added to this object and its own object
    /// destroyed. Returns null when no slot holds the name.
    /// </summary>
    public GameObject GetSomeItem(Item item, int quantity = 1) {

        GameObject obtained = Drop(FindSlot(item , -1, Item.EqualsCriteria.equals_name), quantity);
        Item item_obtained = obtained ? obtained.GetComponent<Item>() : null;
        int excess = item_obtained ? quantity - item_obtained.quantity : 0;

        if (excess>0) {
            GameObject rest = GetSomeItem(item, excess);
            if (rest) {
                item_obtained.quantity += rest.GetComponent<Item>().quantity;
                Destroy(rest);
            }
        }

        return obtained;
    }

    public int CountItem(string item_name) {

        int count = 0;

        foreach (Slot slot in slots) {

            if (slot.item != null && item_name == slot.item.item_name)
            {
                count += slot.item.quantity;
            }
        }

        return count;
    }

    public void UseItem() {
        if (UseItemMethod != null) {
            UseItemMethod();
        }
    }

    public void SwapItems(Slot slot_from, Slot slot_to)
    {
        // Two empty slots, or the same slot on both sides, leave everything unchanged. SetItem
        // refreshes the UI of both slots.
        if (slot_from.isFree() && slot_to.isFree())
        {
            
        }
        else {

            //if not are the same
            if (slot_from != slot_to)
            {
                Item tmp = slot_from.item;
                slot_from.SetItem(slot_to.item);
                slot_to.SetItem(tmp);
            }
        }
    }









}

//Structure of items
public class Item : MonoBehaviour
{
    //item name
    public string item_name;
    public GameObject prefab;
    //item description
    public string item_description;

    //Quantity in inventory
    public int quantity = 1;

    //Weight of one unit
    public float weight_of_unit=1;

    //Stackable or not
    public bool stackable = true;

    //Catch Images
    public Sprite picture;

    //methods to execute after set quantity
    public Action AfterSetQuantity;

    //enum to determinate the state of the item
    public enum State {
        none,
        equiped,
        inventory,
        free,
        destroyed,
        other

    }

    //State of the item
    public State state;

    //Difenrent states methods
    public Action StateNoneMethod;
    public Action StateEquipedMethod;
    public Action StateInventoryMethod;
    public Action StateFreeMethod;
    public Action StateDestroyedMethod;
    public Action StateOtherMethod;



    public void Start()
    {
        
        CheckState();
    }


    public enum EqualsCriteria
    {
        equals_exactly = 0,
        equals_name,
    }


    /// <summary>
    /// A q of -1 keeps the current quantity. equals_name instantiates prefab, which must carry an
    /// Item; equals_exactly copies this object as it is. The quantity is set afterwards in both
    /// cases.
    /// </summary>
    public Item GetClone(int q = -1, EqualsCriteria criteria = EqualsCriteria.equals_name)
    {
        q = q == -1 ? quantity : q;

        Item item;
        if (criteria == EqualsCriteria.equals_name)
        {
            item = Instantiate(prefab).GetComponent<Item>();
        }
        else {
            item =  Instantiate(this).GetComponent<Item>(); 
        }
        item.quantity = q;

        return item;
    }

    /// <summary>
    /// equals_exactly compares references. equals_name reads item.item_name, so item must not be
    /// null.
    /// </summary>
    public bool EqualsItem(Item item, EqualsCriteria criteria = EqualsCriteria.equals_exactly) {

        bool compare = false;

        switch (criteria) {

            case EqualsCriteria.equals_exactly:
                compare = this == item;
                break;

            case EqualsCriteria.equals_name:
                compare = item_name == item.item_name;
                break;
        }

        return compare;
    }


    //set a state item
    public void SetState(State state) {
        this.state = state;
        CheckState();
    }

    //execute the methods due to the change of the es of the item
    public void CheckState() {

        // execute method associated to the state
        Action state_method = null;

        // State.other has no case, so no callback runs for it.
        switch (state)
        {

            case State.none:
                state_method = StateNoneMethod;
                break;

            case State.equiped:
                state_method = StateEquipedMethod;
                break;

            case State.inventory:
                state_method = StateInventoryMethod;
                break;

            case State.free:
                state_method = StateFreeMethod;
                break;

            case State.destroyed:
                state_method = StateDestroyedMethod;
                break;

        }

        if (state_method != null) {
            state_method();
        }
    }

    //Checking state while change in inspector
    void OnValidate() {

        // This runs in the editor on every inspector change and replaces StateNoneMethod each
        // time.
        StateNoneMethod = ItemMethods.SetState(gameObject, false);
        CheckState();

    }

}


//Slot Structure
public class Slot : MonoBehaviour
{
    
    //private variable to referense inventory
    private InventorySystem inventory;




    //current item in slot
    public Item item;
    //Image bacground
    public Image picture;
    //Empty picture
    public Sprite empty_picture;
    
    //Item name
    public Text item_name;
    //Item description
    public Text item_description;
    //Item quantity
    public Text item_quantity;




    //Item Weight
    public float weight_capacity =1 ;



    //at strat
    void Start()
    {
        // The slot must be a direct child of the InventorySystem. empty_picture is overwritten by
        // the inventory's empty_slot.
        inventory =  transform.parent.GetComponent<InventorySystem>();

        picture = GetComponent<Image>();
        empty_picture = inventory.empty_slot;

        UpdateUI();
    }
    

    //update image and text of the slot
    public void UpdateUI() {


        Sprite picture;
        string item_name, item_description, item_quantity;

        if (item == null)
        {
            picture = empty_picture;
            item_name = string.Empty;
            item_description = string.Empty;
            item_quantity = string.Empty;
        }
        else {
            picture = item.picture;
            item_name = item.item_name;
            item_description = item.item_description;
            item_quantity = item.quantity.ToString();
        }


        this.picture.overrideSprite = picture;


        if (this.item_name != null)
        {
            this.item_name.text = item_name;
        }


        if (this.item_description != null)
        {
            this.item_description.text = item_description;
        }

        if (this.item_quantity != null)
        {
            this.item_quantity.text = item_quantity;
        }
    }

    //add an item to slot, returns excess
    public int Add(int quantity = 1) {

        // Capacity in units is weight_capacity / weight_of_unit, truncated. Capacity 10 with unit
        // weight 3 allows 3 units, so a stack of 2 plus 4 becomes 3 and returns 3. A non-stackable
        // item refuses everything unless its quantity is 0. An empty slot returns -1.
        if (item != null)
        {
            if (!item.stackable && item.quantity !=0) {

                return quantity;
            }
            int excess;
            excess = (item.quantity + quantity) - (int)(weight_capacity / item.weight_of_unit);

            //returns excess
            if (excess > 0 )
            {
                item.quantity += quantity - excess; return excess;
            }
            else
            {
                item.quantity += quantity; return 0;
            }
        }

        
        return -1;
    }

    //subtract some item
    public bool Subtract(int quantity = 1) {

        // This refuses when asked for more than the stack. Reaching 0 frees the slot and destroys
        // the item object.
        if (quantity > item.quantity)
        {
            return false;
        }
        else {

            item.quantity -= quantity;

            CheckIfFree();
            return true;

        }


    }

    //calculate free spaces
    public int FreeSpaces() {
        // An item is required; FindSlot only checks occupied slots.
        if (!item.stackable) {
            return 0;
        }
        int freeSpaces = (int)(weight_capacity / item.weight_of_unit) - item.quantity;

        

        return freeSpaces;
    }

    //set free a slot
    public void SetFree() {

        if (item != null)
        {
            Destroy(item.gameObject);
            item = null;
        }

        UpdateUI();

    }

    //checking if is free
    void CheckIfFree() {
        if(item.quantity == 0){
            SetFree();
        }
    }


    //Is free?
    public bool isFree() {

        if (item == null)
            return true;
        else
            return false;
    }


    //add item

    public Item AddItem(Item item) {

        // The stack is reset to 0 and the total is re-added, so capacity applies to the sum. For
        // example, a slot holding 3 with room for 5 that receives 4 ends with a stack of 5 and
        // returns a copy holding 2.
        int current = this.item == null ? 0 : this.item.quantity;
        int added = item.quantity;

        this.item = this.item == null ? item : this.item;
        this.item.quantity = 0;

        int excess = Add(current + added);

        Item item_excess = excess > 0 ? this.item.GetClone(excess) : null;
        

        UpdateUI();

        // The incoming object is destroyed unless it became this slot's item.
        if (this.item != item)
            Destroy(item.gameObject);


        return item_excess;
    }


    //took item
    public bool TookItem(int quantity =1) {

        return Subtract(quantity);
    }


    //set picture
    public void SetPicture(Image picture)
    {
        this.picture = picture;
    }

    //setting item
    public void SetItem(Item item) {
        this.item = item;
        UpdateUI();
    }

    //Setting item
    public void SetItemName(string item_name)
    {
        this.item_name.text = item_name;
    }

    //set inventory from slot
    public void SetInventory(InventorySystem inventory)
    {
        this.inventory = inventory;
    }





}

//Item on the world
public class AddItem : MonoBehaviour
{
    //item to add
    public Item item = null;

    //owner
    public InventorySystem inventory;
    

    void Start()
    {
        SetItem();
    }

    void OnMouseDown()
    {
        // The first click only looks up the Item, and pickup happens on a later click. OnMouseDown
        // needs a Collider, and inventory must be assigned.
        if (item == null)
        {
            SetItem();
        }
        else
            inventory.Grab(item);


    }

    //Setting item
    public void SetItem()
    {
        item = gameObject.GetComponent<Item>();
    }







}

//Selecting Slot
public class SelectedSlot : MonoBehaviour
{
    //adding button
    void Start()
    {
        Button button =  gameObject.AddComponent<Button>();
        button.onClick.AddListener(SelectSlot);
    }

    //selecting
    void SelectSlot() {

        InventorySystem inventory = this.transform.parent.GetComponent<InventorySystem>();
        // Only the field is set; the info panel is refreshed by InventorySystemImp.SelectSlot, not
        // here.
        inventory.selected_slot = GetComponent<Slot>();

       

    }

}
