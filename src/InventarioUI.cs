/*
 * Draws a hands slot, a three-by-three grid of inventory images with quantity labels, and an info
 * panel. Callers pass the LittleWorldObject whose inventoryImage fills a slot and whose stackable
 * flag decides whether the quantity is shown. Grid slots are addressed by zero-based row f and
 * column c. setInfo translates its text through the I18n component on the GameController object,
 * which is found in Start, so Start must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventarioUI : MonoBehaviour
{
    public Image hands;
    public Image item1_1;
    public Image item1_2;
    public Image item1_3;
    public Image item2_1;
    public Image item2_2;
    public Image item2_3;
    public Image item3_1;
    public Image item3_2;
    public Image item3_3;
    /// <summary>
    /// Sprite shown in cleared slots and in the cleared info image.
    /// </summary>
    public Sprite empty;
    public Text handsLabel;
    public Text item1_1Label;
    public Text item1_2Label;
    public Text item1_3Label;
    public Text item2_1Label;
    public Text item2_2Label;
    public Text item2_3Label;
    public Text item3_1Label;
    public Text item3_2Label;
    public Text item3_3Label;

    public Text infoText;
    public Image infoImage;
    private I18n I18nManager;

    void Start()
    {
        I18nManager = GameObject.Find("GameController").GetComponent<I18n>();
    }

    public void setHandsThumbnail(LittleWorldObject lwo,int quantity)
    {
        // overrideSprite is drawn in place of the image's own sprite, so slots change without
        // altering their base sprite.
        hands.overrideSprite = lwo.inventoryImage;
        if (lwo.stackable)
        {
            handsLabel.text = quantity.ToString();
        }
        else
        {
            handsLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// A quantity of zero clears the slot entirely, replacing the 0 just written with an empty
    /// label and the empty sprite.
    /// </summary>
    public void setHandsQuantity(int quantity)
    {
        handsLabel.text = quantity.ToString();
        if (quantity == 0)
        {
            setHandsEmptyThumbnail();
        }
    }

    public void setHandsEmptyThumbnail()
    {
        hands.overrideSprite = empty;
        handsLabel.text = string.Empty;
    }

    /// <summary>
    /// f and c are zero-based and are joined as one-based digits: f 0 and c 2 give 13, the third
    /// slot of the first row. Values outside 0 to 2 match no case, and nothing changes.
    /// </summary>
    public void setItemEmptyThumbnail(int f, int c)
    {
        switch ((f + 1).ToString() + (c + 1).ToString())
        {
            case "11":
                item1_1.overrideSprite = empty;
                item1_1Label.text = string.Empty;
                break;
            case "12":
                item1_2.overrideSprite = empty;
                item1_2Label.text = string.Empty;
                break;
            case "13":
                item1_3.overrideSprite = empty;
                item1_3Label.text = string.Empty;
                break;
            case "21":
                item2_1.overrideSprite = empty;
                item2_1Label.text = string.Empty;
                break;
            case "22":
                item2_2.overrideSprite = empty;
                item2_2Label.text = string.Empty;
                break;
            case "23":
                item2_3.overrideSprite = empty;
                item2_3Label.text = string.Empty;
                break;
            case "31":
                item3_1.overrideSprite = empty;
                item3_1Label.text = string.Empty;
                break;
            case "32":
                item3_2.overrideSprite = empty;
                item3_2Label.text = string.Empty;
                break;
            case "33":
                item3_3.overrideSprite = empty;
                item3_3Label.text = string.Empty;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same addressing as setItemEmptyThumbnail. Non-stackable items get a blank label
    /// whatever the quantity; stackable items show it, even when it is zero.
    /// </summary>
    public void setItemThumbnail(int f, int c, LittleWorldObject lwo, int quantity)
    {  
        Sprite sprite = lwo.inventoryImage;
        bool stackable = lwo.stackable;
        switch ((f + 1).ToString() + (c + 1).ToString())
        {
            case "11":
                item1_1.overrideSprite = sprite;
                item1_1Label.text = stackable ? quantity.ToString() : string.Empty;
                break;
            case "12":
                item1_2.overrideSprite = sprite;
                item1_2Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "13":
                item1_3.overrideSprite = sprite;
                item1_3Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "21":
                item2_1.overrideSprite = sprite;
                item2_1Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "22":
                item2_2.overrideSprite = sprite;
                item2_2Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "23":
                item2_3.overrideSprite = sprite;
                item2_3Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "31":
                item3_1.overrideSprite = sprite;
                item3_1Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "32":
                item3_2.overrideSprite = sprite;
                item3_2Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            case "33":
                item3_3.overrideSprite = sprite;
                item3_3Label.text =  stackable ? quantity.ToString() : string.Empty;
                break;
            default:
                break;
        }
    }

    public void setInfo(string infoText, Sprite infoImage)
    {
        this.infoImage.overrideSprite = infoImage;
        // infoText is a translation key, not the text to display.
        this.infoText.text = I18nManager.Get(infoText);
    }

    public void setEmptyInfo()
    {
        infoImage.overrideSprite = empty;
        infoText.text = string.Empty;
    }

}
