/*
 * Makes an item edible. Start registers Eat as the LittleWorldObject action. Eat runs only while
 * alimentacion is below 100: it plays the attack animation and sound, and passes resource_value
 * and a tenth of it to Metabolismo.Alimentar. The animation event EndAnimationEat then uses up the
 * held item through the inventory.
 */
using UnityEngine;

public class Food : MonoBehaviour {
    private LittleWorldObject lwo;
    private Animator anim;
    public GameObject empty_prefab;
    private GameObject fp;

    public InventorySystemImp inventory;
    private Metabolismo metabolismo;

    public int wait_time = 5;
    // Use this for initialization
    void Start () {
        fp = GameObject.Find("FP");
        metabolismo = fp.GetComponent<Metabolismo>();

        lwo = GetComponent<LittleWorldObject>();
        lwo.actionMethod = Eat;
        anim = GetComponent<Animator>();

        inventory = GameObject.Find("Inventario").GetComponent<InventorySystemImp>();
    }


    // para hacer con animación
    public void Eat()
    {
        if (metabolismo.alimentacion < 100f)
        {
            if (!anim)
            {
                anim = this.gameObject.GetComponent<Animator>();
            }
            anim.SetTrigger("attack");
            metabolismo.Alimentar(lwo.resource_value, lwo.resource_value * 0.1f, false);
            GetComponent<AudioSource>().Play();
        }

    }

    public void EndAnimationEat()
    {
        if (inventory)
        {
            inventory.UseItemMethod();
        }

    }

}
