using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableVR : MonoBehaviour {
    /// <summary>
    /// Filled at Start from XR supportedDevices; the device at index 1 is the one used for VR.
    /// </summary>
    public string[] devices; // "cardboard", "daydream", "fake"
    
    // Use this for initialization
    void Start () {
        devices = UnityEngine.XR.XRSettings.supportedDevices;
    }

    public void Enable_VR(bool isEnabled) {
        if (isEnabled)
        {
            StartCoroutine(LoadVRDevice());
        }
        else {
            
           StartCoroutine(LoadStandardDevice());
        }
    }

    IEnumerator LoadStandardDevice()
    {
        // Disable VR.
       UnityEngine.XR.XRSettings.LoadDeviceByName("");
        yield return null;
        // Restore the standard local poses.
        ResetCameras();

    }

    IEnumerator LoadVRDevice()
    {
        Debug.Log("\n####################loading device " + devices[1]);
        // Needs at least two supported devices, or this index throws.
        string desired_device = devices[1];

        // Case-insensitive compare, so the device is only reloaded when it differs from the one
        // loaded now.
        if (string.Compare(UnityEngine.XR.XRSettings.loadedDeviceName, desired_device, true) != 0)
        {
			UnityEngine.XR.XRSettings.LoadDeviceByName(desired_device);
            // Must wait one frame after setting VRSettings.loadedDeviceName
            // before setting VRSettings.enabled = true. In this example, 
            // we wait until the end of the frame.
            yield return null;
        }

        // Enable VR. 
        UnityEngine.XR.XRSettings.enabled = true;
        Debug.Log("\n#########################device loaded : " + UnityEngine.XR.XRSettings.loadedDeviceName);
        // Must wait one frame after setting VRSettings.enabled = true
        // before accessing the position or rotation properties of the
        // cameras. In this example, we wait until the end of the 
        // frame.
        yield return null;

    }

    /// <summary>
    /// Moves only enabled stereo cameras back to their local origin after VR is turned off.
    /// </summary>
    void ResetCameras()
    {
        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            Camera cam = Camera.allCameras[i];
            if (cam.enabled && cam.stereoTargetEye != StereoTargetEyeMask.None)
            {
                cam.transform.localPosition = Vector3.zero;
                cam.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
