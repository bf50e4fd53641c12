using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnInput : MonoBehaviour
{
    public EventSystem eventSystem;
    public GameObject selectedGameObject;
    private bool buttonSelected;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Update()
    {
        //if input detected and button is not yet selected 
        if (Input.GetAxisRaw("Vertical") != 0 && buttonSelected == false)
        {
            eventSystem.SetSelectedGameObject(selectedGameObject);
            buttonSelected = true;
        }
    }

    /// <summary>
    /// Lets the next enable of this menu set the selection again.
    /// </summary>
    private void OnDisable()
    {
        //when button is disabled/closed reset the flag 
        buttonSelected = false;
    }
}
