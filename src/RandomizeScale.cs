/*
 * Changes this object when keys are released. R picks a random scale, X adds a random turn about
 * the local y axis, and Y removes this component so the keys stop working.
 */
using UnityEngine;

public class RandomizeScale : MonoBehaviour
{
    public float scale = 3;
    public float offset = 2;
    public float offset_between_components = 0.3f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.R))
        {
            GetRandomScales();
        }

        if (Input.GetKeyUp(KeyCode.Y))
        {
            Destroy(this);
        }

        if (Input.GetKeyUp(KeyCode.X))
        {
            GetRandomRotations();
        }


    }

    public void GetRandomScales() {

        // x is drawn from scale ± offset, e.g. 3 ± 2 gives 1 to 5; y and z then stay within 0.3 of
        // x, so the shape is never far from uniform.
        float x_component = UnityEngine.Random.Range(scale - offset, scale + offset);
        float y_offset = Random.Range(x_component - this.offset_between_components, x_component + this.offset_between_components);
        float z_offset = Random.Range(x_component - this.offset_between_components, x_component + this.offset_between_components);

        this.transform.localScale = new Vector3(x_component, y_offset, z_offset);
    }

    public void GetRandomRotations()
    {
        // Integer Range excludes its maximum, so the added turn is a whole number from -179 to 178
        // degrees.
        this.transform.rotation = this.transform.rotation * Quaternion.Euler(0.0f, Random.Range(-179, 179), 0.0f);
    }

}
