/*
 * Holds the data of one in-world item (kind, resource, damage per material, stacking, crafting
 * lists) and its behaviour when used or hit. Start resolves the pieces prefab through LWOManager
 * and picks the delegate that Action runs: tools and weapons get an attack animation, placeable
 * non-plant items get Placeable.placeMethod. The Damage overloads lower health and spawn a piece
 * whose quantity is the damage amount. They pass the hit to MiningResource when present and
 * destroy the object one second after health reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LittleWorldObject : MonoBehaviour
{
  public enum lwo_resource_name { none, plantae, wood, water, stone, iron, carbon, gold, food }
  public enum lwo_type { tool, resource, weapon, structure }

  public string name_lwo;
  public int health = 100;
  public lwo_type type;
  public lwo_resource_name resource_name;

  public float resource_value;
  public int damage_enemy;
  public int damage_wood;
  public int damage_stone;
  public int quantity;
  public bool stackable; public int stackable_quantity;
  public bool placeable;
  public bool can_eat;
  public bool can_use;

  public Sprite inventoryImage;
  public string info_text;
  public string divided_pieces_lwo;

  /// <summary>
  /// Meds, Placeable and Plantae also assign actionMethod from their own Start.
  /// </summary>
  public Action actionMethod;
  public Action afterActionMethod;

  private Animator anim;
  private GameObject pieces_prefab;
  private LayerMask groundedMask;

  private Item item;
  [SerializeField] public List<string> lwo_names_craft;
  [SerializeField] public List<string> quantities_craft;

  void Awake()
  {
    item = GetComponent<Item>();
  }

  void Start()
  {
    if (divided_pieces_lwo != null && divided_pieces_lwo != string.Empty)
    {
      pieces_prefab = LWOManager.instance.getLWO(divided_pieces_lwo);
    }

    //try get action method
    if (actionMethod == null && (type.ToString() == "tool" || type.ToString() == "weapon"))
    {
      // Both cases assign the same method, so every tool or weapon gets DefaultAttackMethod.
      switch (name_lwo)
      {
        case "stone_axe":
          actionMethod = new Action(DefaultAttackMethod);
          break;
        default:
          actionMethod = new Action(DefaultAttackMethod);
          break;
      }
    }
    else if (placeable && resource_name.ToString() != "plantae")
    {
      actionMethod = new Action(this.GetComponent<Placeable>().placeMethod);
      // Requires a GameObject named FP with a FirstPersonController in the scene.
      groundedMask = GameObject.Find("FP").GetComponent<FirstPersonController>().groundedMask;
    }
  }

  public void Damage(int val)
  {
    // The guard makes hits on an object already at zero health, but not yet destroyed, do nothing.
    if (health > 0)
    {
      health -= val;

      if (pieces_prefab == null)
      {//try get piece
        pieces_prefab = GameObject.Find("GameController").GetComponent<LWOManager>().getLWO(divided_pieces_lwo);
      }

      if (pieces_prefab != null)
      {
        // Spawns at the child named back, then shifts one unit along the FP object's up axis.
        GameObject obj = Instantiate(pieces_prefab, transform.Find("back").transform.position, transform.Find("back").transform.rotation);
        obj.transform.Translate(Vector3.up, GameObject.Find("FP").transform);
        // Pieces take the damage dealt as their quantity: a hit of 30 on 100 health leaves 70 and
        // drops a piece of quantity 30.
        obj.GetComponent<LittleWorldObject>().quantity = val;
      }

      if (health <= 0)
      {
        Destroy(gameObject, 1f);
      }
    }
  }

  public void Damage(int val, Vector3 pos, Quaternion rot)
  {
    if (health > 0)
    {
      health -= val;

      if (pieces_prefab == null)
      {//try get piece
        pieces_prefab = divided_pieces_lwo != null ? GameObject.Find("GameController").GetComponent<LWOManager>().getLWO(divided_pieces_lwo) : null;
      }
      if (pieces_prefab != null) {
        GameObject obj = Instantiate(pieces_prefab, pos, rot);
        obj.transform.Translate(Vector3.up, GameObject.Find("FP").transform);
        obj.GetComponent<LittleWorldObject>().quantity = val;
        obj.GetComponent<Item>().quantity = val;
      }

      // Runs after health is lowered, since MiningResource compares the new health against its
      // stage thresholds.
      if (GetComponent<MiningResource>() != null)
      {
        GetComponent<MiningResource>().Damage(val, pos, rot);
      }

      if (health <= 0)
      {
        Destroy(gameObject, 1f);
      }
    }
  }

  public void Damage(GameObject attacker_go)
  {
    // Stays 0 when the attacker has no LittleWorldObject, so no health is lost but the hit still
    // reaches the positional overload.
    int val = 0;

    if (attacker_go.GetComponent<LittleWorldObject>())
    {
      // The stat is chosen by this object's material: wood takes damage_wood, the four minerals
      // take damage_stone, everything else damage_enemy.
      switch (resource_name)
      {
        case lwo_resource_name.wood:
          val = attacker_go.GetComponent<LittleWorldObject>().damage_wood;
          break;

        case lwo_resource_name.stone:
        case lwo_resource_name.iron:
        case lwo_resource_name.carbon:
        case lwo_resource_name.gold:
          val = attacker_go.GetComponent<LittleWorldObject>().damage_stone;
          break;

        default:
          val = attacker_go.GetComponent<LittleWorldObject>().damage_enemy;
          break;
      }
    }

    Damage(val, attacker_go.transform.position, attacker_go.transform.rotation);
  }

  /// <summary>
  /// actionMethod runs before afterActionMethod; a null delegate is skipped.
  /// </summary>
  public void Action()
  {
    if (actionMethod != null)
    {
      actionMethod();
    }

    if (afterActionMethod != null)
    {
      afterActionMethod();
    }
  }

  private void DefaultAttackMethod()
  {
    if (!anim)
    {
      anim = gameObject.GetComponent<Animator>();
    }

    anim.SetTrigger("attack");
  }

  public Item GetItem()
  {
    // Re-fetches the Item if the one cached in Awake is missing.
    item = item == null ? GetComponent<Item>() : item;
    return item;
  }
}
