/*
 * Runs a fire that the player toggles by pressing on it. ShowUI adds the EventTrigger that routes
 * PointerDown to StartOrStopFire. Starting plays the particles and turns on the light; stopping
 * reverses that and ends all damage coroutines. While the fire burns, colliders entering its
 * trigger are damaged once per in-game minute: the player through Metabolismo until dead, other
 * objects through LittleWorldObject.Damage. Leaving the trigger stops that damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Fire : MonoBehaviour {
    private GameObject fp;
    private Metabolismo metb;
    public int fire_damage = 35;
    public ParticleSystem particle_system;
    public Light clight;
    

    public bool is_running;

    private DayNightCycle dn_cycle;

    private float min;

    Coroutine burn_damage;
    Coroutine player_damage;

    // Use this for initialization
    void Start () {
        particle_system.Stop();
        clight.enabled = false;
        fp = GameObject.FindGameObjectWithTag("Player");

        metb = Metabolismo.instance;

        dn_cycle = DayNightCycle.instance;
        // With seg_hora at 24, one in-game minute is 0.4 seconds between damage ticks, and Start
        // needs DayNightCycle.instance ready to compute it.
        min = dn_cycle.seg_hora / 60f;
}

    public void StartOrStopFire(BaseEventData eventData)
    {
        if (is_running)
        {
            StopFire();

        }
        else
        {
            StartFire();
        }
    }

    public void StartFire() {
        particle_system.Play();
        clight.enabled = true;
        is_running = true;

    }

    public void StopFire()
    {
        particle_system.Stop();
        clight.enabled = false;
        is_running = false;
        // Because the coroutines end here, an object still inside when the fire is lit again takes
        // no damage until it re-enters.
        StopAllCoroutines();
    }

    public void ShowUI()
    {
        gameObject.AddComponent<EventTrigger>();
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

        EventTrigger.Entry onHover = new EventTrigger.Entry();

        onHover.eventID = EventTriggerType.PointerDown;
        onHover.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(StartOrStopFire);
        onHover.callback.AddListener(callback);

        trigger.triggers.Add(onHover);
    }
    void OnTriggerEnter(Collider other)
    {
        if(is_running) {
            if (other.tag == "Player"){
                // The player keeps its own handle, so an object entering after it does not replace it.
                player_damage = StartCoroutine(PlayerDamage());
            }
            else{
                burn_damage = StartCoroutine(Burn(other));
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(is_running) {
            if (other.tag == "Player"){
                StopCoroutine(player_damage);
            }
            else{
                StopCoroutine(burn_damage);
            }
        }
    }
    IEnumerator Burn(Collider other)
    {
        // The loop ends once the collider is destroyed, since a destroyed Unity object compares
        // equal to null.
        while(other != null)
        {
            LittleWorldObject lwo = other.GetComponent<LittleWorldObject>();
            if (lwo != null)
            {
                // The fire's parent object is passed as the source of the damage.
                lwo.Damage(transform.parent.gameObject);
            }
            yield return new WaitForSeconds(min);
        }
    }
    IEnumerator PlayerDamage()
    {
        while(true) {
            metb.TakeDamage(fire_damage);
            if(metb.IsDead())
            {
                yield break;
            }
            yield return new WaitForSeconds(min);
        }
    }

}
