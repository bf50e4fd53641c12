/*
 * When its GrowObject calls back, this spawns a fruit offset one unit on x and four on y from this
 * object's local position, with this object's rotation.
 */
using UnityEngine;

public class Fruit : MonoBehaviour {
    public GameObject fruit_prefab;
    private GrowObject gro;

    // Use this for initialization
    void Start () {
        gro = GetComponent<GrowObject>();
        gro.fruitMethod = fruitMethod;
    }

    public void fruitMethod() {
        Vector3 position = new Vector3(transform.localPosition.x + 1, transform.localPosition.y + 4, transform.localPosition.z);
        var spawned = Instantiate(fruit_prefab);
	    spawned.transform.SetPositionAndRotation(position, transform.rotation);
    }
	
}
