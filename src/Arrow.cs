/*
 * Stops the arrow where it hits and passes its damage to the target. It freezes itself by making
 * its rigidbody kinematic and turning off its GravityBody. It then sticks to the struck object
 * unless that object is tagged Planet or Player. A LittleWorldObject target gets Damage with the
 * arrow itself, while an NPC_AI target gets a TakeDamage message and has its target set to the
 * player. OnEnable undoes the freeze so a reused arrow can fly again.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    private LittleWorldObject lwo;
    public float lifetime = 300;
    
    // Use this for initialization
    void Start () {
        lwo = gameObject.GetComponent<LittleWorldObject>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().AddForce(Vector3.zero);
        GetComponent<GravityBody>().enabled = false;

        if (collision.transform.tag != "Planet" && collision.transform.tag != "Player")
        {
            // Parenting makes the arrow move with whatever it struck.
            gameObject.transform.SetParent(collision.gameObject.transform);
        }
        
        if (collision.gameObject.GetComponent<LittleWorldObject>())
        {
            collision.gameObject.GetComponent<LittleWorldObject>().Damage(gameObject);
        }else if (collision.gameObject.GetComponent<NPC_AI>())
        {
            collision.gameObject.SendMessage("TakeDamage", gameObject.GetComponent<LittleWorldObject>().damage_enemy);
            
            collision.gameObject.GetComponent<NPC_AI>().target =GameObject.FindGameObjectWithTag("Player").transform;
        }
        
    }
    
    private void OnEnable()
    {
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().isKinematic = false;

        }
        if (GetComponent<GravityBody>())
        {

            GetComponent<GravityBody>().enabled = true;
        }
    }

    public void DestroyProjectile() {
        Destroy(gameObject, lifetime);
    }
	
}
