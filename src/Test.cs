/*
 * Keeps woodCollider true while this object is touching something tagged "wood". Both solid
 * collisions and trigger overlaps count.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public bool woodCollider;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnCollisionEnter(Collision collision) {
        // Compares the tag of the collider that was hit, not its root object, with "wood".
        if (collision.collider.tag == "wood"){
            woodCollider = true;
        }
    }

    void OnCollisionExit(Collision collision) {
        if (collision.collider.tag == "wood")
        {
            woodCollider = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Trigger overlaps set and clear the same flag as solid contacts.
        if (other.tag == "wood")
        {
            woodCollider = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "wood")
        {
            woodCollider = false;
        }
    }
}
