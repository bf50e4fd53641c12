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
    /// Ten parallel storage slots: index i in names, names_i18n, cant and max_cant describe one
    /// slot.
    /// </summary>
    string[] names = { "", "", "", "", "", "", "", "", "", "" };
    string[] names_i18n = { "", "", "", "", "", "", "", "", "", "" };
    int[] cant = new int[10];
    int[] max_cant = new int[10];

    private int ihands_pos;
    private int selectedItem = 0;
    /// <summary>
    /// The same parallel layout for the inventory side.
    /// </summary>
    string[] inames = { "", "", "", "", "", "", "", "", "", "" };
    string[] inames_i18n = { "", "", "", "", "", "", "", "", "", "" };
    int[] icant = new int[10];
    string[] ipos = {"", "", "", "", "", "", "", "", "", "" };


    void Start(){
        // Needs "FP" with NaturalWalking and "GameController" with LWOManager and I18n.
        this.fp = GameObject.Find("FP");
        this.nw = this.fp.GetComponent<NaturalWalking>();

        this.lwo_manager = GameObject.Find("GameController").gameObject.GetComponent<LWOManager>();
        this.i18n = GameObject.Find("GameController").gameObject.GetComponent<I18n>();
    }

    public void FijarVista(){

        // Puts the player one unit above player_place.
        Vector3 new_pos = new Vector3(this.player_place.transform.position.x,
            this.player_place.transform.position.y + 1.0f,
            this.player_place.transform.position.z);

        this.fp.transform.position = new_pos;

    }

    public void OpenBox(){
        // Walking is switched off on every call, even when the box stays shut; CloseBox switches
        // it back on.
        this.nw.enabled = false;

        float distance = Vector3.Distance(this.transform.position, this.fp.transform.position);

        // Opens only if not already open and the player is within 4 units.
        if (!this.isOpen && distance <= 4.0f){

            // Panels are filled before the open animation starts.
            DrawInventory();
            DrawStorageBox();

            this.ui_anim.SetBool("Open",true);
            this.isOpen = true;
        }
    }

    public void CloseBox(){
        this.nw.enabled = true;
        if (this.isOpen){
            this.ui_anim.SetBool("Open", false);
            this.isOpen = false;
        }

        // A selectedItem of 0 means nothing is selected.
        if (this.selectedItem != 0)
        {
            pintarItem(this.selectedItem, 2);
        }
    }

    void setItemStorageBox(int index, string name, int quantity){
        // Panel items are named item1 to item10; a missing path makes Find return null and this
        // line throw.
        GameObject boxpanel = this.transform.Find("ui/background/box-panel/item" + index.ToString()).gameObject;

        boxpanel.transform.Find("name").GetComponent<Text>().text = name;
        // A quantity of 0 or less shows an empty label.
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
            // UI items are numbered from 1, array slots from 0.
            setItemStorageBox(i + 1, this.names_i18n[i], this.cant[i]);
        }
    }


    public void DrawInventory()
    {
    }

    public void AStorageBox()
    {
    }

    private bool encontrarEspacio(string criterio, ref int i)
    {
        bool result = false;
        return result;
    }

    public void AInventario()
    {
    }

    public void seleccionarItem(int i){
    }

    private void pintarItem(int i, int modo)
    {
    }

    /// <summary>
    /// Makes a click on the box through the EventSystem call OpenBox.
    /// </summary>
    public void addOpenBox()
    {
        gameObject.AddComponent<EventTrigger>();

        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();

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

    public void wasPlaced() {
        // The box only becomes clickable after it is placed.
        this.addOpenBox();
    }

}
