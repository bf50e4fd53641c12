/*
 * Makes an item a consumable. Start registers Heal as the item's action, so using it triggers the
 * attack animation and adds resource_value to the player's health in Metabolismo, capped at 100.
 * EndAnimationEat uses up the item through the inventory and adds the same value to hydration.
 */
using UnityEngine;
using System;

public class Meds : MonoBehaviour {
  LittleWorldObject lwo;
  Animator anim;
  GameObject fp;

  InventorySystemImp inventory;

  public int wait_time = 5;

  void Start () {
    fp = GameObject.Find("FP");
    lwo = GetComponent<LittleWorldObject>();
    lwo.actionMethod = new Action(Heal);
    anim = GetComponent<Animator>();
    inventory = GameObject.Find("Inventario").GetComponent<InventorySystemImp>();
  }

  public void Heal() {
    // At full health nothing happens, not even the animation.
    if (fp.GetComponent<Metabolismo>().vida < 100)
    {
      if (!anim)
      {
        anim = gameObject.GetComponent<Animator>();
      }

      anim.SetTrigger("attack");
      // Example: health 80 with resource_value 30 gives 110, which the next statement clamps to
      // 100.
      fp.GetComponent<Metabolismo>().vida +=
                                        lwo.resource_value;
      fp.GetComponent<Metabolismo>().vida = 
                                        fp.GetComponent<Metabolismo>().vida > 100 ? 100 : fp.GetComponent<Metabolismo>().vida;
    }
  }

  public void EndAnimationEat()
  {
    if (inventory)
    {
      inventory.UseItemMethod();
      fp.GetComponent<Metabolismo>().Beber(GetComponent<LittleWorldObject>().resource_value);
    }
  }
}
