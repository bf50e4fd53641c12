/*
 * Lets the fire1 key from MenuController click this Button while the EventSystem has it selected.
 * The select and deselect events keep isSelected in step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartButton : MonoBehaviour, ISelectHandler, IPointerEnterHandler,IDeselectHandler
{

    public Button button;

    KeyCode fire1;
    public bool isSelected;


    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        this.fire1 = GameObject.Find("MenuController").GetComponent<MenuController>().fire1;
    }

    // Update is called once per frame
    void Update()
    {
        // Read again every frame, so a rebinding takes effect at once; an object named
        // "MenuController" must exist.
        this.fire1 = GameObject.Find("MenuController").GetComponent<MenuController>().fire1;

        // GetKeyDown clicks once per press, and only while this button holds the selection.
        if (Input.GetKeyDown(fire1) && isSelected) {
            button.onClick.Invoke();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelected = true;
    }

    public void OnDeselect(BaseEventData data)
    {
        isSelected = false;
    }
}
