/*
 * Lets the fire1 key from GameController click this Button while the EventSystem has it selected.
 * Select and deselect events set and clear isSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartButtonInGame : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IDeselectHandler
{
    public Toggle toggle;
    public Button button;

    KeyCode fire1;
    public bool isSelected;


    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        this.fire1 = GameObject.Find("GameController").GetComponent<GameController>().fire1;
    }

    // Update is called once per frame
    void Update()
    {
        // Fetched each frame so a changed binding applies immediately; an object named
        // "GameController" with a GameController must exist.
        this.fire1 = GameObject.Find("GameController").GetComponent<GameController>().fire1;

        // A press clicks once, and only for the button that currently holds the selection.
        if (Input.GetKeyDown(fire1) && isSelected)
        {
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
