/*
 * Applies quality choices from menu controls: out-of-range values are ignored, and every quality
 * request refreshes the QualitySettingsUI buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsController : MonoBehaviour
{
  public void setQualityLevel(int val)
  {
    if (val >= 0 && val <= 5)
    {
      QualitySettings.SetQualityLevel(val);
    }

    QualitySettingsUI.quality_settings_ui.checkQuality();
  }

  public void setShadows(int val)
  {
    if (val >= 0 && val <= 2)
    {
      // 0, 1 and 2 map to ShadowQuality Disable, HardOnly and All.
      QualitySettings.shadows = (ShadowQuality)val;
    }
  }

	public void setTextureQuality()
	{
	}
}
