/*
 * Once per in-game day, may spawn a copy of lwo as a child of this object, and destroys itself
 * after expiration_days days. Start may randomize spawn_period and then starts CheckSpawn. The
 * coroutine starts itself again after waiting 24 × DayNightCycle.instance.seg_hora seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Seed : MonoBehaviour
{
    public GameObject lwo;
    public int expiration_days;

    private int longevity;
    public int spawn_period = 1;
    public bool randomize_period = true;

    public bool randomize_scale = true;
    public Vector2 scale_limits = new Vector2(1.0f, 3.0f);


    // Start is called before the first frame update
    void Start(){
        this.RandomizeSpawnPeriod(this.randomize_period);
        StartCoroutine(this.CheckSpawn());
    }

    private void RandomizeSpawnPeriod(bool val = false){
        if (val)
        {
            // With spawn_period 1, integer Range(1, 6) gives a new period from 1 to 5.
            this.spawn_period = UnityEngine.Random.Range(1, this.spawn_period + 5);
        }
    }

    IEnumerator CheckSpawn(){
        // Draws 1..spawn_period, so each day has a 1-in-spawn_period chance; a period of 1 spawns
        // every day.
        if (UnityEngine.Random.Range(1, this.spawn_period + 1) == this.spawn_period)
        {
            GameObject spawned = GameObject.Instantiate(this.lwo, transform);

            //Yendo para adelante
            spawned.transform.position = spawned.transform.position + spawned.transform.forward*0.5f;

            //Yendo para arriba
            spawned.transform.position = spawned.transform.position + spawned.transform.up * 2.0f;

            //Escala random.
            if (this.randomize_scale){
                // Limits are cast to int with the top raised by one, so limits 1 and 3 give a
                // uniform whole scale of 1, 2 or 3.
                float scale = UnityEngine.Random.Range(
                    (int) this.scale_limits.x,
                    (int)this.scale_limits.y + 1);

                spawned.transform.localScale = new Vector3(
                    scale,
                    scale,
                    scale
                ) ;
            }
        }

        // expiration_days 0 means the seed never expires; otherwise it is destroyed on the check
        // where longevity has already reached expiration_days.
        if (this.expiration_days != 0 && this.longevity >= this.expiration_days ){
            GameObject.Destroy(this.gameObject);
        }

        longevity++;


        yield return new WaitForSeconds(DayNightCycle.instance.seg_hora * 24);
        StartCoroutine(this.CheckSpawn());
    }
}
