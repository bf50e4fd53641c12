/*
 * Creates a small random batch of objects, each a random prefab from respawn_prefabs placed at a
 * random point from resp_pos, with no rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Respawn : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> respawn_prefabs;

    public List<Vector3> resp_pos;

    public int lwos_per_day = 3;

    public void RespawnObjects(){
        // With lwos_per_day 3, rn is 1 or 2, and the inclusive loop runs rn+1 times, creating 2 or
        // 3 objects.
        int rn = UnityEngine.Random.Range(1, this.lwos_per_day);

        for (int i=0; i<=rn; i++){
            int index_prefab = UnityEngine.Random.Range(0, this.respawn_prefabs.Count);
            int index_pos = UnityEngine.Random.Range(0, this.resp_pos.Count);
            GameObject.Instantiate(this.respawn_prefabs[index_prefab], this.resp_pos[index_pos], Quaternion.identity);
        }

    }
}
