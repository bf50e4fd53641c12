/*
 * While closed, this keeps the object two units in front of FP and one unit up, rotated like the
 * target. While open, it calls the inventory's Action once the target is farther away than
 * closeDistance.
 */
using UnityEngine;
using UnityEngine.UI;
public class FixRotation : MonoBehaviour {

    public Transform target;
    public bool isOpen;
    public GameObject FP;

    public InventorySystem inventory;
    public float closeDistance = 2;
    void Awake()
    {
        FP = GameObject.Find("FP");

        inventory = GameObject.Find("Inventario").GetComponent<InventorySystem>();
    }

    // Update is called once per frame
    void Update () {
        if (!isOpen)
        {
            AlineacionConTarget();
        }
        else {
            CheckDistance();
        }
    }

    public void AlineacionConTarget() {
        Vector3 posicion = Camera.main.transform.position + Camera.main.transform.forward;
        transform.position = posicion;
        // transform.forward here still reflects the previous frame's rotation, because the
        // rotation is set after the position.
        posicion = FP.transform.position + transform.forward * 2 +  FP.transform.up;
        transform.position = posicion;
        transform.rotation = target.rotation;
    }

    public void CheckDistance() {
        float distance = Vector3.Distance(target.transform.position, transform.position);
        if (distance>closeDistance ) {
        inventory.Action();
        }
    }
   
}
