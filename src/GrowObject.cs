/*
 * Grows an object in random steps until it reaches a size limit, after which further calls go to a
 * fruit callback. Grow is called from outside. Each normal step starts an animated scale-up and
 * adjusts the LittleWorldObject health so that the health deficit stays the same. When
 * can_model_change is set, the object is replaced by end_model once its x scale has passed
 * model_change_at.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void FruitAction();

public class GrowObject : MonoBehaviour
{
    public GameObject ini_model;
    public GameObject end_model;
    public bool can_model_change;
    public FruitAction fruitMethod;
 
    public float model_change_at = 0.5f;
    public float end_grow = 1.0f;
    public bool can_grow;
    private float tiempo;
    private float normal_health;
    private LittleWorldObject lwo;

    // Start is called before the first frame update
    void Start()
    {
        lwo = GetComponent<LittleWorldObject>();
        // The health read at Start is treated as the health at scale 1, so commitGrow multiplies
        // it by the scale.
        normal_health = lwo.health;
    }

    public void Grow()
    {
        if(can_grow){
            // The int overload of Range excludes the top, so each draw is 1..9 and step falls
            // between 0.02 and 0.18.
            float first = UnityEngine.Random.Range(1,10);
            float second = UnityEngine.Random.Range(1,10);
            float step = (first + second) / 100;
            float actualSize = transform.localScale.x;
            // Only the x scale is read, so the object is assumed to scale evenly on all axes.
            if(actualSize + step <= end_grow){
                if(can_model_change){
                    if(actualSize <= model_change_at){
                        commitGrow(step);
                    }else{
                        Instantiate(end_model,transform.position,transform.rotation);
                        Destroy(gameObject);
                    }
                }else{
                    commitGrow(step);
                }

                
                
            }else{
                // The final step is applied at once, with no animation or health change, and can
                // go past end_grow. After it, Grow only runs fruitMethod.
                transform.localScale += new Vector3(step,step,step);
                can_grow = false;
            }
        }else{
            if(fruitMethod != null)
                fruitMethod.Invoke();
        }
    }

    /// <summary>
    /// Example: with normal_health 100, scale 0.5 and health 40, the expected health is 50 and the
    /// deficit is 10. A step of 0.1 gives next 0.6, so health becomes 60 - 10 = 50. Health is set
    /// for the target scale at once, while the scale catches up over several frames.
    /// </summary>
    private void commitGrow(float step){
        float next = transform.localScale.x+step;
        StartCoroutine("growFakeAnim",step);
        float actual_health = normal_health  * transform.localScale.x;
        float health_deficit = actual_health - lwo.health;

        float next_health = (normal_health * next);
        
        lwo.health = (int)(next_health - health_deficit);
    }
    private IEnumerator growFakeAnim(float step){
        float from = this.transform.localScale.x;
        float to = from+step;
        // The scale rises by 0.001 per frame, so a step of 0.1 takes about 100 frames.
        for (float i = from; i <= to; i+=0.001f)
        {
            transform.localScale = new Vector3(i,i,i);
            yield return null;
        }
    }
}
