/*
 * Lets a plant item be planted. Collisions with objects on the layer named by ground_mask track
 * whether the held plant touches ground and where. placeMethod, registered as the item's action in
 * Start, spawns a new copy of the plant's prefab from LWOManager at that point, fixes it in place
 * and enables its growth as a planted flora object. The attack animation is triggered on every
 * use, planted or not.
 */
using UnityEngine;
using System;

public class Plantae : MonoBehaviour {
  public enum Status { free, planted };

  LittleWorldObject lwo;
  Animator anim;

  Vector3 contact_point;

  public bool ground_contact;
  InventorySystemImp inventory;

  public Status status;
  public string ground_mask = "ground";

  // Use this for initialization
  void Start ()
  {
    lwo = GetComponent<LittleWorldObject>();
    lwo.actionMethod = new Action(placeMethod);

    anim = GetComponent<Animator>();

    inventory = GameObject.Find("Inventario").GetComponent<InventorySystemImp>();
  }

  public void placeMethod()
  {
    if (ground_contact)
    {
      GameObject fp = GameObject.FindGameObjectWithTag("Player");
      // The copy is the prefab looked up by this item's name_lwo, faces the player's rotation and
      // takes this object's scale.
      GameObject new_obj = Instantiate(LWOManager.instance.getLWO(lwo.name_lwo),
                                    contact_point,
                                    fp.transform.rotation);

      // mass and layer
      new_obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
      new_obj.transform.localScale = transform.localScale;
      new_obj.layer = LayerMask.NameToLayer("Default");
      new_obj.tag = "flora";
      new_obj.GetComponent<GrowObject>().enabled = true;
      new_obj.GetComponent<Plantae>().status = Status.planted;
      Destroy(new_obj.GetComponent<UnityEngine.EventSystems.EventTrigger>());
    } else {
      Debug.Log("no alcanza el piso-plantae");
    }

    if (!anim)
    {
      anim = gameObject.GetComponent<Animator>();
    }

    anim.SetTrigger("attack");
  }

  public void OnCollisionEnter(Collision collision)
  {
    // Ground contact is only recorded when an Animator was found in Start.
    if (anim)
    {
      string gameLayerOrTag = LayerMask.LayerToName(collision.gameObject.layer);

      if (gameLayerOrTag == this.ground_mask)
      {
        ground_contact = true;
        anim.SetBool("inplace", true);
        // Only the first contact point of the collision is kept as the planting spot.
        contact_point = collision.contacts[0].point;
      }
    }
  }

  public void OnCollisionExit(Collision collision)
  {
    string gameLayerOrTag = LayerMask.LayerToName(collision.gameObject.layer);

    if (gameLayerOrTag == this.ground_mask)
    {
      // Leaving the ground blocks planting until the next contact.
      ground_contact = false;
      anim.SetBool("inplace", false);
    }
  }

  // Redirecciona llamado del evento UseItemInUse
  public void UseItemMethod()
  {
    inventory.UseItemMethod();
  }
}
