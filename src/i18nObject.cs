/*
 * On Start, replaces the text of each listed Text with its translation through I18n.instance,
 * using the current text as the key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class i18nObject : MonoBehaviour
{
    [SerializeField]
    public List<Text> ui_i18n_objects;
    private I18n i18nManager;
    // Start is called before the first frame update
    void Start()
    {
        i18nManager = I18n.instance;
        translateObjectTexts();
    }


    void translateObjectTexts()
    {
        foreach (Text txt in ui_i18n_objects)
        {
            // A text with no entry comes back lowercased, because keys are lowercased before the
            // lookup.
            txt.text = i18nManager.Get(txt.text);
        }
    }
}
