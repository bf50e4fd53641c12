/*
 * Builds a case-insensitive lookup from item names to prefabs. Awake publishes the component as
 * the static instance and, when get_prefabs is set, loads every GameObject under
 * Resources/Prefabs/LittleWorldObjects that has a LittleWorldObject, so other scripts can resolve
 * a name through getLWO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LWOManager : MonoBehaviour {
  /// <summary>
  /// Index-aligned with prefabs: each entry is the lowercased name_lwo of the prefab at the same
  /// index.
  /// </summary>
  [SerializeField] public List<string> lwo_names;
  [SerializeField] public List<GameObject> prefabs;

  public static LWOManager instance = null;

  public bool get_prefabs;

  void Awake()
  {
    instance = this;

    if (get_prefabs) { GetPrefabs(); }
  }

  private void GetPrefabs()
  {
    System.Object[] objs = Resources.LoadAll("Prefabs/LittleWorldObjects",
											typeof(GameObject));
    foreach( System.Object item in objs)
    {
        GameObject obj = item as GameObject;
        LittleWorldObject lwo = obj.GetComponent<LittleWorldObject>();

        if (lwo != null)
        {
          prefabs.Add( obj );
          lwo_names.Add(prefabs.Last().GetComponent<LittleWorldObject>().name_lwo.ToLower());
        }
    }
  }

  public GameObject getLWO( string name ) {

    if (lwo_names == null) { GetPrefabs(); }

    if (name != null && name != string.Empty) {
      // Both sides are lowercased, so "Stone_Axe" finds "stone_axe"; with duplicate names the
      // later-loaded prefab wins.
      int indx = lwo_names.LastIndexOf(name.ToLower());
      if (indx < 0)
      {
        Debug.Log("###LWO manager " + name.ToUpper() + "### no encontrado");
      }

      return indx >= 0 ? prefabs[indx] : null;
    }
    else { return null; }
  }
}
