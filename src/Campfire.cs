/*
 * When the campfire lands on an object in the ground layer, it turns off its gravity and makes its
 * rigidbody kinematic so it stays put. It then has its child fire add the press trigger that
 * toggles it.
 */
using UnityEngine;

public class Campfire : MonoBehaviour {
    private Fire fire;

    // Use this for initialization
    void Start () {
        fire = transform.Find("fire").gameObject.GetComponent<Fire>();
    }

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("ground"))
        {
            Debug.Log("ground");
            if (this.GetComponent<GravityBody>() != null)
            {
                this.GetComponent<GravityBody>().enabled = false;
            }
            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }
            fire.ShowUI();
        }

    }



}
