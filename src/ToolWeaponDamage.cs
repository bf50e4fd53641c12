/*
 * On collision, damages a LittleWorldObject only while the Animator's layer 0 state is tagged
 * "Attack". It damages any NPC_AI by this tool's damage_enemy and points that NPC at the
 * Player-tagged object.
 */
using UnityEngine;

public class ToolWeaponDamage : MonoBehaviour
{
	private Animator animator;

    private void Start(){
        this.animator = GetComponent<Animator>();
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.GetComponent<LittleWorldObject>())
        {
            // Outside an "Attack" state, touching a world object does nothing.
            if ( this.animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack")) {
                collision.gameObject.GetComponent<LittleWorldObject>().Damage(this.gameObject);
            }
            

        }
        else if( collision.gameObject.GetComponent<NPC_AI>() )
        {
            // This object must carry a LittleWorldObject; the damage is delivered through the
            // NPC's "TakeDamage" message handler.
            collision.gameObject.SendMessage("TakeDamage", this.gameObject.GetComponent<LittleWorldObject>().damage_enemy);
            collision.gameObject.GetComponent<NPC_AI>().target = GameObject.FindGameObjectWithTag("Player").transform;

        }

    }
}
