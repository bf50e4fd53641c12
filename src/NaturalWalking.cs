/*
 * Turns phone motion into movement. Each frame the accelerometer's y reading is compared with the
 * previous frame's. A change of at least diff_jump makes the FirstPersonController jump, one of at
 * least diff_walk makes it walk; with the defaults a change of 0.3 walks.
 */
using UnityEngine;
using UnityEngine.UI;

public class NaturalWalking : MonoBehaviour
{
  public static NaturalWalking instance;

  public float diff_walk = 0.15f;
  public float diff_jump = 0.5f;

  private float ant;
  public Text debug;
  private FirstPersonController fp;

  void Awake()
  {
    instance = instance == null ? this : instance;
  }

  void Start ()
  {
    ant = Input.acceleration.y;

    fp = GameObject.Find("FP").GetComponent<FirstPersonController>();
  }

	void Update ()
  {
    float actual = Input.acceleration.y;

    float dif = Mathf.Abs( actual - ant );

    // Updated every frame, so only frame-to-frame changes count, not slow drift over several
    // frames.
    ant = actual;

    if (dif >= diff_jump)
    {
      jump();
    }
    else if (dif >= diff_walk) { walk(); }
	}

  void walk()
  {
    fp.NaturalWalk();
  }

  void run()
  {

  }

  void jump()
  {
    fp.NaturalJump();
  }

  public void setEnabled(bool val)
  {
    enabled = val;
  }
}
