/*
 * Moves item stacks between the player's inventory and ten box entries through a UI. OpenBox works
 * only within 4 units of the player; it copies the inventory into the i-arrays with DrawInventory
 * and paints both panels. The player picks an entry with seleccionarItem. AStorageBox or
 * AInventario then moves that stack, clears the selection and redraws. Box contents live in the
 * parallel arrays names, names_i18n, cant and max_cant, indexed 0 to 9. wasPlaced adds a click
 * trigger that calls OpenBox.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StorageBox : MonoBehaviour
{
    public Animator ui_anim;
    public GameObject player_place;

    GameObject fp;
    LWOManager lwo_manager;    

    bool isOpen;
    NaturalWalking nw;
    InventarioUI inventoryUI;
    I18n i18n;

    /// <summary>
    /// An empty string marks a free entry; a non-empty value is an item name used as the key into
    /// LWOManager.
    /// </summary>
    string[] names = { "", "", "", "", "", "", "", "", "", "" };
    string[] names_i18n = { "", "", "", "", "", "", "", "", "", "" };
    int[] cant = new int[10];
    /// <summary>
    /// Stack limit of each entry, set when an item goes into it and reset to 0 when it is emptied.
    /// </summary>
    int[] max_cant = new int[10];

    private int ihands_pos;
    /// <summary>
    /// 0 means nothing is selected, 1 to 10 is a box entry and 11 to 20 an inventory entry.
    /// </summary>
    private int selectedItem = 0;
    string[] inames = { "", "", "", "", "", "", "", "", "", "" };
    string[] inames_i18n = { "", "", "", "", "", "", "", "", "", "" };
    int[] icant = new int[10];
    /// <summary>
    /// Either "hands" or a slot index as text; AStorageBox parses it back to find the source slot.
    /// </summary>
    string[] ipos = {"", "", "", "", "", "", "", "", "", "" };


    void Start(){
        // Needs scene objects named "FP" with NaturalWalking and "GameController" with LWOManager
        // and I18n.
        this.fp = GameObject.Find("FP");
        this.nw = this.fp.GetComponent<NaturalWalking>();

        this.lwo_manager = GameObject.Find("GameController").GetComponent<LWOManager>();
        this.i18n = GameObject.Find("GameController").GetComponent<I18n>();
    }

    /// <summary>
    /// Places the player 1 unit above player_place.
    /// </summary>
    public void FijarVista(){

        Vector3 new_pos = new Vector3(this.player_place.transform.position.x,
            this.player_place.transform.position.y + 1.0f,
            this.player_place.transform.position.z);

        this.fp.transform.position = new_pos;

    }

    public void OpenBox(){
        float distance = Vector3.Distance(this.transform.position, this.fp.transform.position);

        // Opens only if not already open and the player is within 4 units. Walking is switched off
        // while it is open; CloseBox sets it back as the saved natural walking setting says.
        if (!this.isOpen && distance <= 4.0f){
            this.nw.enabled = false;

            DrawInventory();
            DrawStorageBox();

            this.ui_anim.SetBool("Open",true);
            this.isOpen = true;
        }
    }

    public void CloseBox(){
        this.nw.enabled = PlayerPrefs.GetInt("natural_walk_and_jump", 1) != 0;
        if (this.isOpen){
            this.ui_anim.SetBool("Open", false);
            this.isOpen = false;
        }

        // Repaints the selected entry as unselected but leaves selectedItem as it is.
        if (this.selectedItem != 0)
        {
            pintarItem(this.selectedItem, 2);
        }
    }

    void setItemStorageBox(int index, string name, int quantity){
        // Panel children are 1-based, e.g. index 3 is "ui/background/box-panel/item3"; a quantity
        // of 0 shows an empty label.
        GameObject boxpanel = this.transform.Find("ui/background/box-panel/item" + index.ToString()).gameObject;

        boxpanel.transform.Find("name").GetComponent<Text>().text = name;
        boxpanel.transform.Find("quantity").GetComponent<Text>().text = quantity > 0 ? "x" + quantity.ToString() : "";
    }

    void setItemInventory(int index, string name, int quantity)
    {
        GameObject boxpanel = this.transform.Find("ui/background/inventory-panel/item" + index.ToString()).gameObject;

        boxpanel.transform.Find("name").GetComponent<Text>().text = name;
        boxpanel.transform.Find("quantity").GetComponent<Text>().text = quantity > 0 ? "x" + quantity.ToString() : "";
    }


    public void DrawStorageBox() {
        for (int i = 0; i < 10; i++)
        {
            setItemStorageBox(i + 1, this.names_i18n[i], this.cant[i]);
        }
    }


    public void DrawInventory()
    {
        InventorySystem inventory = InventorySystem.instance;

        // The hands slot is the first entry; ipos keeps which slot each entry came from.
        this.ihands_pos = 0;
        for (int i = 0; i < 10; i++)
        {
            // Entry 0 is the hands slot and entries 1 to 9 map to slots[0] to slots[8], so slots
            // must hold at least nine slots.
            Slot slot = i == this.ihands_pos ? inventory.slot_in_use : inventory.slots[i - 1];
            bool empty = slot.item == null;

            this.inames[i] = empty ? "" : slot.item.item_name;
            this.inames_i18n[i] = empty ? "" : this.i18n.Get(slot.item.item_name);
            this.icant[i] = empty ? 0 : slot.item.quantity;
            // e.g. entry 4 records "3", the slots index it was read from.
            this.ipos[i] = i == this.ihands_pos ? "hands" : (i - 1).ToString();

            setItemInventory(i + 1, this.inames_i18n[i], this.icant[i]);
        }
    }

    public void AStorageBox()
    {
        // Only a selected inventory entry (11 to 20) holding something goes into the box.
        if (this.selectedItem > 10 && this.inames[this.selectedItem - 11] != "")
        {
            int inv = this.selectedItem - 11;
            int i = 0;

            // i comes back as the target entry; if no entry fits, nothing moves but the selection
            // is still cleared and both panels redrawn.
            if (encontrarEspacio(this.inames[inv], ref i))
            {
                LittleWorldObject lwo = this.lwo_manager.getLWO(this.inames[inv]).GetComponent<LittleWorldObject>();
                // A stackable item may reach stackable_quantity in one entry; any other item takes
                // one per entry.
                this.max_cant[i] = lwo.stackable ? lwo.stackable_quantity : 1;
                // Moves only what fits, e.g. 7 in hand, limit 10, 6 already stored: 4 move and 3
                // stay in the inventory.
                int cantidad = Mathf.Min(this.icant[inv], this.max_cant[i] - this.cant[i]);

                InventorySystem inventory = InventorySystem.instance;
                Slot slot = this.ipos[inv] == "hands" ? inventory.slot_in_use : inventory.slots[int.Parse(this.ipos[inv])];
                // Destroys whatever Drop returns, so the moved items exist afterwards only as box
                // counts.
                Destroy(inventory.Drop(slot, cantidad));

                this.names[i] = this.inames[inv];
                this.names_i18n[i] = this.inames_i18n[inv];
                this.cant[i] += cantidad;
            }

            // Selecting the same index again clears the selection and its highlight.
            seleccionarItem(this.selectedItem);
            DrawInventory();
            DrawStorageBox();
        }
    }

    /// <summary>
    /// First looks for an entry with the same name that still has room, else the first empty entry.
    /// e.g. if entry 2 holds a full stack of the item and entry 5 is empty, i becomes 5.
    /// </summary>
    private bool encontrarEspacio(string criterio, ref int i)
    {
        bool result = false;

        // First an entry holding criterio with room left, else the first empty entry.
        for (int j = 0; j < 10 && !result; j++)
        {
            if (this.names[j] == criterio && this.cant[j] < this.max_cant[j])
            {
                i = j;
                result = true;
            }
        }

        for (int j = 0; j < 10 && !result; j++)
        {
            if (this.names[j] == "")
            {
                i = j;
                result = true;
            }
        }
        return result;
    }

    public void AInventario()
    {
        // Only a selected box entry (1 to 10) holding something goes back to the inventory.
        if (this.selectedItem > 0 && this.selectedItem <= 10 && this.names[this.selectedItem - 1] != "")
        {
            int i = this.selectedItem - 1;

            // Builds a fresh object from the LWOManager prefab and gives it the whole stored
            // quantity. The box entry is then cleared, whatever Grab does with it.
            Item item = Instantiate(this.lwo_manager.getLWO(this.names[i])).GetComponent<Item>();
            item.quantity = this.cant[i];
            InventorySystem.instance.Grab(item);

            this.names[i] = "";
            this.names_i18n[i] = "";
            this.cant[i] = 0;
            this.max_cant[i] = 0;

            seleccionarItem(this.selectedItem);
            DrawInventory();
            DrawStorageBox();
        }
    }

    /// <summary>
    /// e.g. with 12 selected, choosing 3 paints 12 back to normal and highlights 3; choosing 3
    /// again unhighlights it and sets the selection to 0.
    /// </summary>
    public void seleccionarItem(int i){
        // 1 to 10 are the box's entries and 11 to 20 the inventory's; choosing the selected one
        // again clears the selection.
        if (this.selectedItem == i)
        {
            pintarItem(i, 2);
            this.selectedItem = 0;
        }
        else
        {
            if (this.selectedItem != 0)
            {
                pintarItem(this.selectedItem, 2);
            }
            this.selectedItem = i;
            pintarItem(i, 1);
        }
    }

    private void pintarItem(int i, int modo)
    {
        // e.g. 4 maps to "box-panel/item4" and 14 to "inventory-panel/item4".
        string panel = i <= 10 ? "box-panel/item" + i.ToString() : "inventory-panel/item" + (i - 10).ToString();
        GameObject item = this.transform.Find("ui/background/" + panel).gameObject;

        // Mode 1 highlights with a green background and white text; any other mode gives a white
        // background with black text.
        Color green = new Color(0f, 0.5647f, 0.3803f, 1);
        item.transform.Find("background").GetComponent<Image>().color = (modo == 1 ? green : Color.white);
        item.transform.Find("name").GetComponent<Text>().color = (modo == 1 ? Color.white : Color.black);
        item.transform.Find("quantity").GetComponent<Text>().color = (modo == 1 ? Color.white : Color.black);
    }

    public void addOpenBox()
    {
        gameObject.AddComponent<EventTrigger>();

        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();

        // A pointer click on this object calls OnSelectOption, which goes through OpenBox and its
        // distance check.
        entry.eventID = EventTriggerType.PointerClick;

        entry.callback = new EventTrigger.TriggerEvent();

        UnityEngine.Events.UnityAction<BaseEventData> callbackMethod = new UnityEngine.Events.UnityAction<BaseEventData>(OnSelectOption);

        entry.callback.AddListener(callbackMethod);
        //Agrega la funcion a la lista de opts
        trigger.triggers.Add(entry);
    }

    void OnSelectOption(BaseEventData eventData)
    {
        OpenBox();
    }

    /// <summary>
    /// Called once the box is in the world, to make it open on click.
    /// </summary>
    public void wasPlaced() {
        this.addOpenBox();
    }

}
