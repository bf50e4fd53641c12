/*
 * Makes a mineable object break down in stages. SetStartValues scales the LittleWorldObject's
 * resource_value by the object's average scale and sets health to match. LittleWorldObject's
 * positional Damage calls Damage after lowering health. Each time health falls below the next
 * stage's threshold, the mesh and collider switch to a copy of that part's mesh and a piece
 * carrying an equal share of the resource is spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(LittleWorldObject))]
public class MiningResource : MonoBehaviour
{
  public GameObject piece_prefab;
  public List<GameObject> parts;

  private int part_index;
  private LittleWorldObject lwo;
  private bool start_values;

  void Start()
  {
    // start_values keeps Start from scaling a second time after an earlier SetStartValues call.
    if (!start_values)
    {
		SetStartValues();
    }
  }

  public void SetStartValues()
  {
    lwo = GetComponent<LittleWorldObject>();
    // Example: resource_value 60 at scale (1, 2, 3) averages 2 and becomes 120, so health starts
    // at 120.
    lwo.resource_value = lwo.resource_value * ((transform.localScale.x + transform.localScale.y + transform.localScale.z)/3f);
    lwo.health = (int)lwo.resource_value;

    start_values = true;
  }

  public void Damage(int val, Vector3 pos, Quaternion rot)
  {
    // calculando si es proporcional con piezas que quedan
    float percent = lwo.resource_value / parts.Count * (parts.Count - part_index - 1);

    // At most one stage advances per call, even when a single hit crosses several thresholds.
    if (lwo.health < percent)
    {
      // Instantiate new renders.ren (shatter)
      Mesh original_mesh = parts[part_index].GetComponent<MeshFilter>().sharedMesh;
      Mesh newmesh = Instantiate(original_mesh);

      // Mesh colider.
      this.GetComponent<MeshFilter>().sharedMesh = newmesh;
      this.GetComponent<MeshCollider>().sharedMesh = newmesh;

      part_index++;

      // instantiate little prefab
      if (piece_prefab != null)
      {
        GameObject obj = Instantiate(piece_prefab, pos, rot);
        // Each piece carries value divided by part count, truncated: 120 over 4 parts gives 30.
        obj.GetComponent<LittleWorldObject>().quantity = (int)(lwo.resource_value / parts.Count);
        obj.GetComponent<Item>().quantity = obj.GetComponent<LittleWorldObject>().quantity;
      }
    }
  }
}
