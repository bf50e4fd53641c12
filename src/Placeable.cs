/*
 * Lets an inventory item be placed in the world. Start registers placeMethod as the item's action
 * and finds the inventory on the object named Inventario. Placing drops one unit from the slot in
 * use and turns the dropped object into a static scene object by moving it to the Default layer,
 * stopping its animator and enabling its box collider and gravity body when present.
 */
using UnityEngine;
using System;

public class Placeable : MonoBehaviour {
  LittleWorldObject lwo;
  Animator anim;

  Vector3 contact_point;

  public string ground_mask = "ground";
  public bool ground_contact = true;

  public InventorySystem inventory;

  // Use this for initialization
  void Start ()
  {
    lwo = GetComponent<LittleWorldObject>();
    lwo.actionMethod = new Action(placeMethod);

    inventory = GameObject.Find("Inventario").GetComponent<InventorySystem>();
  }

  public void placeMethod()
  {
    // Drop new piece
    placeDropMethod();
  }

  public void placeDropMethod()
  {
    // Nothing happens when the slot in use holds no item.
    if (inventory.slot_in_use.item)
    {
      LittleWorldObject lwoObj = inventory.slot_in_use.item.gameObject.GetComponent<LittleWorldObject>();

      GameObject new_obj = inventory.Drop(inventory.slot_in_use, 1);

      new_obj.layer = LayerMask.NameToLayer("Default");
      anim = new_obj.GetComponent<Animator>();

      if (anim)
      {
        anim.enabled = false;
      }

      if (new_obj.GetComponent<BoxCollider>())
      {
        new_obj.GetComponent<BoxCollider>().enabled = true;
      }

      if (new_obj.GetComponent<GravityBody>())
      {
        new_obj.GetComponent<GravityBody>().enabled = true;
      }

      // Any script on the dropped object with a wasPlaced method is notified; objects without one
      // are skipped without error.
      new_obj.SendMessage("wasPlaced", SendMessageOptions.DontRequireReceiver);
    }
  }
}
