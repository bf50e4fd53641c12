/*
 * Handles a water bottle's use action. Start registers rechargeOrDrinkMethod as the
 * LittleWorldObject action and loads the full and empty prefabs from LWOManager, so it must run
 * first. An empty bottle counts as near water when the reticle's current raycast layer name equals
 * water_mask, and then it plays the recharge animation. Otherwise a full bottle plays the drink
 * animation and adds an empty bottle to the inventory. Animation events then consume the held
 * item: EndAnimationEat passes resource_value to Metabolismo, and EndAnimationRecharge grants a
 * full bottle.
 */
using UnityEngine;

public class BottleOfWater : MonoBehaviour {
    private LittleWorldObject lwo;
    private Animator anim;


    private Vector3 contact_point;
    private GameObject fp;
    private InventorySystemImp inventory;
    public GameObject full_prefab;
    public GameObject empty_prefab;

    private LWOManager lWOManager;
    public string water_mask = "Water";

    public GvrReticlePointer reticle_pointer;

    private bool is_near_water;

    // Use this for initialization
    void Start () {
        
        lWOManager = LWOManager.instance;
        inventory = InventorySystemImp.instance;
        fp = GameObject.FindGameObjectWithTag("Player");
        reticle_pointer = GameObject.FindGameObjectWithTag("reticle").GetComponent<GvrReticlePointer>();

        anim = GetComponent<Animator>();
        lwo = GetComponent<LittleWorldObject>();
        lwo.actionMethod = rechargeOrDrinkMethod;

        full_prefab = lWOManager.getLWO("bottle_of_water_full");
        empty_prefab = lWOManager.getLWO("bottle_of_water_empty");
    }

    public void rechargeOrDrinkMethod() {
        CheckNearWater();
        if (is_near_water && lwo.name_lwo == "bottle_of_water_empty")
        {

            // Triggers fire only from a state tagged Idle or Inplace, so presses made during
            // another animation are ignored.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Inplace"))
            {
                
                anim.SetTrigger("recharge");
            }

        }
        else
        {
            Drink();
        }
        // inplace is cleared after each action, overriding the value CheckNearWater set at the top
        // of this method.
        SetInplace(false);
    }

    private bool Drink() {
        
        bool res = false;
        if (lwo.name_lwo == "bottle_of_water_full") {
            if (!anim)
            {
                anim = this.gameObject.GetComponent<Animator>();
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Inplace"))
            {
                
                anim.SetTrigger("drink");
                
                // The empty bottle is granted when the drink starts, before EndAnimationEat
                // consumes the full one.
                inventory.inventory.Grab(Instantiate(empty_prefab).GetComponent<Item>());
            }
        }
        return res;
    }

    public bool CheckNearWater()
    {
         
        is_near_water = LayerMask.LayerToName(reticle_pointer.raycast_layer) == water_mask;
        SetInplace(is_near_water);
        return is_near_water;
    }

    public void SetInplace(bool val)
    {
        anim.SetBool("inplace", val);
    }

    public void EndAnimationEat()
    {
        if(inventory)
        {
            inventory.UseItemMethod();
            fp.GetComponent<Metabolismo>().Beber(GetComponent<LittleWorldObject>().resource_value);
        }
        
    }

    public void EndAnimationRecharge()
    {
        if (inventory)
        {
            inventory.UseItemMethod();
            inventory.inventory.Grab(Instantiate(full_prefab).GetComponent<Item>());
        }
    }
}
