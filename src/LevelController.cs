/*
 * Pressing F10 logs the summed x scale of every object tagged flora, along with how many such
 * objects there are.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public LevelController()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F10))
        {
            checkLevel();
        }
    }

    public void checkLevel()
    {
        float oxygen = 0f;
        float total_oxygen = 0f;
        int count = 0;
        foreach (GameObject flora in GameObject.FindGameObjectsWithTag("flora"))
        {
            oxygen += flora.transform.localScale.x;
            count++;
        }
        // total_oxygen stays 0, so state equals the sum: scales of 0.5, 1 and 1 log 2.5 with a
        // count of 3.
        var state = oxygen - total_oxygen;
        Debug.Log("oxygen state " + state+" count "+count);
    }
}
