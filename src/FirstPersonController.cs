/*
 * Moves a player body: Update turns keys and axes into a smoothed local velocity (moveAmount),
 * routes the fire button to item use or inventory hold, and checks the ground with a short
 * downward ray. FixedUpdate then moves the Rigidbody by that velocity, turned by the camera's
 * heading. Button bindings come from PlayerPrefs strings in getButtons, with joystick buttons as
 * defaults. They are loaded in Awake, before Start passes fire1 to the pointer input module.
 * isPaused and isDead block all of Update, but FixedUpdate keeps applying whatever moveAmount was
 * left.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;


/// <summary>
/// GravityBody itself requires a Rigidbody, so the GetComponent&lt;Rigidbody&gt; in Awake finds
/// one.
/// </summary>
[RequireComponent(typeof(GravityBody))]
public class FirstPersonController : MonoBehaviour
{
    public bool isPaused;

    public bool isDead;
    public LayerMask groundedMask;


    /// <summary>
    /// Written at the end of each unpaused Update, so a jump press in the same frame is checked
    /// against the previous frame's ray.
    /// </summary>
    bool grounded;

    /// <summary>
    /// Local-space velocity in units per second; only FixedUpdate turns it into movement.
    /// </summary>
    Vector3 moveAmount;
    /// <summary>
    /// SmoothDamp state shared by the joystick, stop and NaturalWalk paths, so switching between
    /// them keeps the easing continuous.
    /// </summary>
    Vector3 smoothMoveVelocity;

    float verticalLookRotation;

    Transform cameraTransform;

    Rigidbody rigidbody;

    /// <summary>
    /// Seconds fire1 has been held; cleared by every fresh press through commitAction and whenever
    /// it reaches inventorySeconds.
    /// </summary>
    float inventoryTimer = 0;

    InventorySystem inventoryComponent;
    public bool inventoryOpen;

    public float mouseSensitivityX = 1;
    public float mouseSensitivityY = 1;
    public float walkSpeed = 6;
    public float runSpeed = 15;
    public float jumpForce = 220;
    public float inventorySeconds = 3;
    public KeyCode jump;
    public KeyCode run;
    public KeyCode fire1;
    public KeyCode start;
    public KeyCode select;

    public bool actionTrigger;


    public bool isTriggerPointing;
    public bool inventory_hold;
    public bool joystick_walk;

    /// <summary>
    /// Child object placed at the camera's local position; it only supplies the heading-only frame
    /// that moveAmount is turned by in FixedUpdate.
    /// </summary>
    GameObject aux;

    void Awake()
    {
        getButtons();

        // Locks and hides the cursor so mouse movement drives the view instead of leaving the
        // window.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        cameraTransform = Camera.main.transform;
        rigidbody = GetComponent<Rigidbody>();
        // Needs a scene object named "Inventario" carrying an InventorySystem, or this line
        // throws.
        inventoryComponent = GameObject.Find("Inventario").GetComponent<InventorySystem>();

        aux = new GameObject();
        aux.transform.SetParent(gameObject.transform);
        aux.name = "auxGameObject";
        aux.transform.localPosition = cameraTransform.localPosition;
        

    }

    private void Start()
    {
        GvrPointerInputModule.instance.SetTriggerFake(fire1);
    }

    public void getButtons() {
        if (PlayerPrefs.HasKey("jumpButton"))
        {
            // Enum.Parse throws if the stored string is not a KeyCode name; the other four
            // bindings follow the same pattern.
            this.jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("jumpButton"));
        }
        else {
            this.jump = KeyCode.Joystick1Button1;
        }

        if (PlayerPrefs.HasKey("fire1Button"))
        {
            this.fire1 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("fire1Button"));
        }
        else {
            this.fire1 = KeyCode.Joystick1Button0;
        }

        if (PlayerPrefs.HasKey("runButton"))
        {
            this.run = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("runButton"));
        }
        else
        {
            this.run = KeyCode.Joystick1Button2;
        }

        if (PlayerPrefs.HasKey("startButton"))
        {
            this.start = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("startButton"));
        }
        else
        {
            this.start = KeyCode.Joystick1Button3;
        }

        if (PlayerPrefs.HasKey("selectButton"))
        {
            this.select = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("selectButton"));
        }
        else
        {
            this.select = KeyCode.Joystick1Button4;
        }

    }

    void Update()
    {
        
        if (!this.isPaused && !this.isDead)
        {

            //Movimiento al presionar flechas o joystick
            if (joystick_walk)
            {
                float targetSpeed;

                float h = Input.GetAxisRaw("Horizontal");
                float v = Input.GetAxisRaw("Vertical");

                // Normalized so a diagonal is no faster than a straight line; no input gives a
                // zero vector, which stays zero.
                Vector3 moveDir = new Vector3(h, 0, v).normalized;

                if (Input.GetKey(run))
                {
                    targetSpeed = runSpeed;
                }
                else
                {
                    targetSpeed = walkSpeed;
                }

                Vector3 targetMoveAmount = moveDir * targetSpeed;
                // Eases toward the target over about 0.15 s, e.g. from rest toward 6 forward when
                // walking or 15 when the run key is held.
                moveAmount = Vector3.SmoothDamp(moveAmount, targetMoveAmount, ref smoothMoveVelocity, .15f);

            }
            else
            {
                // A natural walking step eases back to a stop the same way.
                moveAmount = Vector3.SmoothDamp(moveAmount, Vector3.zero, ref smoothMoveVelocity, .15f);
            }

            // GetKeyDown fires once per press, so holding jump does not keep adding force.
            if (Input.GetKeyDown(jump) && this.grounded)
            {
                rigidbody.AddForce(transform.up * jumpForce);
            }

            if (Input.GetKeyDown(this.select))
            {
                this.inventoryComponent.Action();
            }

            // In trigger mode mouse button 0 also counts, and holding opens the inventory only
            // when inventory_hold is set.
            if (this.actionTrigger)
            {
                actionWithTrigger();
            }
            else
            {
                action();
            }

            Ray ray = new Ray(transform.position, -transform.up);
            RaycastHit hit;

            // Grounded only if a groundedMask collider lies within 1.1 units below the pivot along
            // the body's own down axis.
            if (Physics.Raycast(ray, out hit, 1.1f, groundedMask))
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }
        }
    }

    private void FixedUpdate()
    {
        // Keeps only the y and w parts of the camera's local rotation, so looking up or down does
        // not tilt movement into the ground or sky.
        aux.transform.localRotation = new Quaternion(0, this.cameraTransform.localRotation.y, 0, this.cameraTransform.localRotation.w);
        // Scales to one physics step, e.g. 6 units/s forward with fixedDeltaTime 0.02 moves 0.12
        // units along the camera heading.
        Vector3 worldSpaceMoveAmount = aux.transform.TransformDirection(this.moveAmount) * Time.fixedDeltaTime;
        rigidbody.MovePosition(rigidbody.position + worldSpaceMoveAmount);
    }

    void UpdateMovement()
    {
    }

    public void setPause(bool val) {

        this.isPaused = val;
    }

    //Camina naturalmente hacia adelante.
    public void NaturalWalk() {
        // Each call does one smoothing step, so it has to be called repeatedly to keep walking;
        // the 0.01 smooth time reaches the speed of 5 almost at once.
        Vector3 moveDir = Vector3.forward;

        
        Vector3 targetMoveAmount = moveDir * 5;
        float smoothVelocity = 0.01f;
        moveAmount = Vector3.SmoothDamp(moveAmount, targetMoveAmount, ref smoothMoveVelocity, smoothVelocity);
    }

    public void NaturalJump() {
        // Uses the same grounded flag and force as the jump key.
        if (this.grounded)
        {
            rigidbody.AddForce(transform.up * jumpForce);
        }
    }

    public void action()
    {
        // A fresh press uses the held item right away. Keeping the button down then counts time:
        // with inventorySeconds 3, the inventory Action runs after 3 s and again every further 3
        // s.
        if (Input.GetKeyDown(this.fire1))
        {
            commitAction();
        }
        else if (Input.GetKey(this.fire1))
        {
            this.inventoryTimer += Time.deltaTime;

            if (this.inventoryTimer >= this.inventorySeconds)
            {
                this.inventoryTimer = 0;
                this.inventoryComponent.Action();
            }
        }
    }

    public void actionWithTrigger()
    {
        if (Input.GetKeyDown(this.fire1) || Input.GetMouseButtonDown(0))
        {
            commitAction();
        }

        // Without inventory_hold, trigger mode only uses items and never opens the inventory by
        // holding.
        if (this.inventory_hold)
        {
            if (Input.GetKey(this.fire1) || Input.GetMouseButton(0))
            {
                this.inventoryTimer += Time.deltaTime;

                if (this.inventoryTimer >= this.inventorySeconds)
                {
                    this.inventoryTimer = 0;
                    this.inventoryComponent.Action();
                }
            }
        }
    }

    public void commitAction() {
        this.inventoryTimer = 0;
        // The item in hand is used only when the inventory is closed, the hands slot holds
        // something, and the pointer module reports nothing under the pointer.
        if (!this.inventoryComponent.isOpen && this.inventoryComponent.slot_in_use.item != null && !GvrPointerInputModule.instance.isPointing())
        {
            // The held item's object must carry a LittleWorldObject.
            this.inventoryComponent.slot_in_use.item.gameObject.GetComponent<LittleWorldObject>().Action();
        }
    }

    public void setNaturalWalkSetting(bool val) {
        // Needs a NaturalWalking component on this same object.
        this.gameObject.GetComponent<NaturalWalking>().setEnabled(val);
    }

    public void setInventoryHoldSetting(bool val) {
        this.inventory_hold = val;
    }

    public void setJoystickWalkSetting(bool val)
    {
        this.joystick_walk = val;
    }
}
