// Stand-in for the Google VR SDK (a device): the pointer input module the host aims, its graphic raycaster and the reticle.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host aims it at an object or at nothing; a press of Mouse0, or of the trigger key, clicks what it aims at.
/// </summary>
public class GvrPointerInputModule : MonoBehaviour
{
    public static GvrPointerInputModule instance;
    public GameObject target;
    KeyCode trigger_fake = KeyCode.Mouse0;
    int clicked_frame = -1;

    void Awake() { instance = this; }

    public void SetTriggerFake(KeyCode key) { trigger_fake = key; }

    /// <summary>The host's aim: an object, or null for nowhere.</summary>
    public void Point(GameObject go) { target = go; }

    public bool isPointing() => clicked_frame == Time.frameCount || Clickable(target);

    void Update()
    {
        if (!(Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(trigger_fake)) || !Clickable(target)) return;
        clicked_frame = Time.frameCount;
        var go = target;
        var button = go.GetComponent<Button>();
        if (button && button.interactable) button.onClick.Invoke();
        var toggle = go.GetComponent<Toggle>();
        if (toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
        foreach (var trigger in go.components.OfType<EventTrigger>().ToList())
            foreach (var type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerClick })
                foreach (var entry in trigger.triggers.Where(e => e.eventID == type).ToList())
                    entry.callback.Invoke(new PointerEventData(null));
        foreach (var script in go.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
            Engine.Click(script);
    }

    static bool Clickable(GameObject go)
    {
        if (!go || !go.activeInHierarchy) return false;
        for (var t = go.transform; t != null; t = t.parent)
        {
            var canvas = t.GetComponent<Canvas>();
            var raycaster = t.GetComponent<GvrPointerGraphicRaycaster>();
            if ((canvas && !canvas.enabled) || (raycaster && !raycaster.enabled)) return false;
        }
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        var trigger = go.GetComponent<EventTrigger>();
        return (button && button.interactable) || (toggle && toggle.interactable)
            || (trigger && trigger.triggers.Any(e => e.eventID == EventTriggerType.PointerDown || e.eventID == EventTriggerType.PointerClick))
            || go.components.OfType<MonoBehaviour>().Any(m => m.enabled && Engine.Clickable(m));
    }
}

public class GvrPointerGraphicRaycaster : Behaviour { }

public class GvrReticlePointer : MonoBehaviour
{
    /// <summary>The layer of what the pointer aims at; -1 when it aims at nothing.</summary>
    public int raycast_layer => GvrPointerInputModule.instance && GvrPointerInputModule.instance.target ? GvrPointerInputModule.instance.target.layer : -1;
}
