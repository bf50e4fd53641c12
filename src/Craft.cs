/*
 * Drives the crafting panel, where items_ui and lwo_item_names are matched by position.
 * selected_item is a one-based index, with 0 meaning nothing is selected. Selecting an entry
 * colours it, loads its prefab from LWOManager and lists its ingredients with translated names.
 * The craft button is enabled only when the inventory holds enough of every ingredient. craft
 * spawns the prefab into the inventory, removes the ingredients, then reselects the same entry,
 * which deselects it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Craft : MonoBehaviour {
    [SerializeField] public List<GameObject> items_ui;
    public List<string> lwo_item_names;
    private int selected_item = 0; //0 no hay ninguno seleccionado
    
    private LWOManager lwo_manager;
    private I18n i18n_m;

    private InventorySystem inventory;
    private InventarioUI iui;
    private GameObject lwo_prefab;

    public Image info_image;
    public Text info_text;

    public Button btn_craft;

    public static Craft instance;

    private void Awake()
    {
        // If several Craft components wake, the first one stays as the shared instance.
        instance = instance == null ? this : instance;
    }

    // Use this for initialization
    void Start () {
        lwo_manager = GameObject.Find("GameController").GetComponent<LWOManager>();
        i18n_m = GameObject.Find("GameController").GetComponent<I18n>();

        inventory = GameObject.Find("Inventario").GetComponent<InventorySystem>();
        iui = GameObject.Find("InventarioUI").GetComponent<InventarioUI>();

    }

    public void refreshSelected()
    {
        if (selected_item != 0)
        {
            // Subtracting one turns the one-based selection into a list index.
            var item = items_ui[selected_item - 1];
            pintarItem(item, 1);
        }
    }

    public void selectItem(int i = 0) {
        if (i != 0) {
            if (selected_item == i) { // si es el mismo deselecciona
                var toDeselect = items_ui[i - 1];
                pintarItem(toDeselect, 2);
                selected_item = 0;
                deseleccionar();
            }
            else if (selected_item == 0) { // si es el primero selecciona
                var toSelect = items_ui[i - 1];
                selected_item = i;
                pintarItem(toSelect, 1);
            }
            else { // si hay otra seleccionada, deselecciona y selecciona
                // Example: with entry 2 selected, pressing 3 repaints entry 2 grey, sets
                // selected_item to 3, then paints entry 3 green and shows its recipe.
                var toSelect = items_ui[i - 1];
                var toDeselect = items_ui[selected_item - 1];

                pintarItem(toDeselect, 2);
                selected_item = i;
                pintarItem(toSelect, 1);
            }
            
        }
    }

    private void pintarItem(GameObject item, int modo)
    {
        Color green = new Color(0f, 0.5647f, 0.3803f, 1);
        Color grey = Color.white;
        // Mode 1 is the selected look (green background, white text); any other mode restores a
        // white background and black text.
        item.transform.Find("background").GetComponent<Image>().color = (modo == 1 ? green : grey);
        // The label is found as a child named after the entry plus "_text".
        item.transform.Find(item.name + "_text").GetComponent<Text>().color = (modo == 1 ? Color.white : Color.black);
        // This reads selected_item, so it must be nonzero here; that is why selectItem assigns it
        // before painting a new entry, and deseleccionar clears the panel afterwards.
        mostrarInfoLwo();
    }

    private void mostrarInfoLwo()
    {
        lwo_prefab = lwo_manager.getLWO(lwo_item_names[selected_item - 1]);

        var lwo = lwo_prefab.GetComponent<LittleWorldObject>();

        info_image.overrideSprite = lwo.inventoryImage;
        
        var lista = string.Empty;
        // Counts the satisfied ingredients. Example: with 3 ingredients and 2 satisfied, 2 is not
        // 3, so the button is disabled and the text turns red. A recipe with no ingredients gives
        // 0 equal to 0, which enables crafting.
        var cantidad_esta_ok = 0;

        for (int i = 0; i < lwo.lwo_names_craft.Count; i++)
        {
            // quantities_craft holds strings and is read in step with lwo_names_craft by index.
            lista += i18n_m.Get(lwo.lwo_names_craft[i]) + " x " + lwo.quantities_craft[i] + "\n";
            cantidad_esta_ok += checkIfCanCraft(lwo.lwo_names_craft[i], lwo.quantities_craft[i]);

        }
        info_text.text = lista;
        if (cantidad_esta_ok == lwo.lwo_names_craft.Count)
        {
            btn_craft.interactable = true;
            info_text.color = Color.black;
        }
        else {
            btn_craft.interactable = false;
            info_text.color = Color.red;
        }
    }

    /// <summary>
    /// comprueba si están los objetos en la lista necesaria para craftear
    /// </summary>
    /// <param name="lwo_name">nombre del lwo necesario</param>
    /// <param name="required_quantity">cantidad del mismo</param>
    private int checkIfCanCraft(string lwo_name, string required_quantity) {
        // int.Parse throws on a quantity that is not a number.
        var quantity_required = int.Parse(required_quantity);
        var quantity_inventory = inventory.CountItem(lwo_name);
        var res = 0;
        // Equal counts pass: needing 2 with 2 held returns 1.
        if(quantity_inventory >= quantity_required)
        {
            res = 1;
        }
        else
        {
            res = 0;
        }
        return res;
    }

    private void deseleccionar() {
        info_text.color = Color.black;
        info_text.text = string.Empty;
        info_image.overrideSprite = null;
        btn_craft.interactable = false;
    }

    
    public void craft()
    {
        // lwo_prefab is whatever the last mostrarInfoLwo loaded, so crafting depends on an entry
        // having been shown.
        GameObject spawned =  Instantiate(lwo_prefab, transform.position, transform.rotation);
        inventory.Grab( spawned.GetComponent<Item>());
        restaStock();
        // Selecting the index that is already selected takes the deselect branch, so the panel
        // clears after each craft.
        selectItem(selected_item);

    }
    /// <summary>
    /// resta items al crafter en base a lo que te necesita para crafter
    /// </summary>
    private void restaStock() {

        var lwo = lwo_prefab.GetComponent<LittleWorldObject>();

        for (int i = 0; i < lwo.lwo_names_craft.Count; i++)
        {
            // The ingredient prefab's item is set through AddItemInventoryImp before GetItem reads
            // it; whatever GetSomeItem returns for that quantity is then destroyed.
            var prefab = lwo_manager.getLWO(lwo.lwo_names_craft[i]).GetComponent<LittleWorldObject>();
            prefab.GetComponent<AddItemInventoryImp>().SetItem(prefab);
            var item = prefab.GetItem();
            var quantity = int.Parse(lwo.quantities_craft[i]);
            Destroy(inventory.GetSomeItem(item, quantity));
        }

    }
}
