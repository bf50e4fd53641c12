/*
 * Each frame turns the body and camera from the mouse axes, and pushes the rigidbody along the
 * camera's forward while Vertical is held. Yaw and pitch add up in yRot and xRot. The body gets
 * only the yaw, while the camera gets both. Trigger contacts are only logged.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class FPController : MonoBehaviour {
    public Camera cm;
    public float fuerzaDesplazamiento = 1;

    private float yRot;
    private float xRot;
    public float XSensitivity = 1f;
    public float YSensitivity = 1f;



    // Metabolismo humanoide
    public int temperatura = 25;
    public int alimentacion = 100;
    public int hidratacion = 100;



    void Start()
    {

    }

	// Update is called once per frame
	void Update () {
        mouseLook();
        andar();
         
    }

    private void mouseLook()
    {
        yRot += CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity * Time.deltaTime;
        // Subtracting makes moving the mouse up tilt the camera up, since a positive x rotation
        // pitches down.
        xRot -= CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity*Time.deltaTime;
        Quaternion cameraRot = Quaternion.Euler(xRot, yRot, 0);
        Quaternion characterRot = Quaternion.Euler(0f, yRot, 0f);
        cm.transform.rotation = cameraRot;
        transform.rotation = characterRot;
    }

    private void andar()
    {
            if (CrossPlatformInputManager.GetButton("Vertical"))
            {
                GetComponent<Rigidbody>().AddForce(cm.transform.forward * fuerzaDesplazamiento);
            }
    }
    void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.tag);

    }

    void OnTriggerStay(Collider col)
    {
        Debug.Log(col.tag);
    }

}
