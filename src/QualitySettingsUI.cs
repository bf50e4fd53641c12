/*
 * Marks the current quality level by making its button non-interactive; OnEnable registers the
 * component as the static reference QualitySettingsController refreshes through.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsUI : MonoBehaviour
{
  public static QualitySettingsUI quality_settings_ui;

  public Button fastest;
  public Button fast;
  public Button simple;

  void OnEnable()
  {
    quality_settings_ui = this;
    checkQuality();
  }

  public void checkQuality()
  {
    fastest.interactable = true;
    fast.interactable = true;
    simple.interactable = true;

    // Only levels 0 to 2 have buttons; at any higher level all three stay interactive.
    switch (QualitySettings.GetQualityLevel())
    {
      case 0:
        fastest.interactable = false;
      break;

      case 1:
        fast.interactable = false;
      break;

      case 2:
        simple.interactable = false;
      break;
    }
  }
}
