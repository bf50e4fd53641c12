/*
 * Looks up the prefab named lwo_name through LWOManager whenever the A key is released, storing it
 * in prefab, or null if the name is not found.
 */
using UnityEngine;

public class lwotest : MonoBehaviour {

	void Start () {

	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.A)) {
			prefab = LWOManager.instance.getLWO(lwo_name);
		}
	}

  public string lwo_name;
  public GameObject prefab;
}
