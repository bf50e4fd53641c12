/*
 * Each frame this pulls the attracted object toward this one with a force that grows with their
 * distance, and turns it so its up axis points toward this object.
 */
using UnityEngine;

public class Attracted : MonoBehaviour {
    public GameObject attracted;
    public float fuerzaAtraccion = 0.5f;
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 direccion = transform.position - attracted.transform.position;        
        attracted.GetComponent<Rigidbody>().AddForce(direccion * fuerzaAtraccion);
        attracted.transform.rotation = Quaternion.FromToRotation(attracted.transform.up, direccion) * attracted.transform.rotation;
	}
}
