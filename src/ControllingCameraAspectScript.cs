using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        float desiredRatio = 16f / 9f;  //We want to set a ratio of 16:9
        float currentRatio = (float)Screen.width / (float)Screen.height;    //get the current ratio
        // Example: on a 4:3 screen, 1.333 / 1.778 = 0.75, giving bars top and bottom with height
        // 0.75 and y 0.125. On 21:9, 2.333 / 1.778 = 1.3125, giving width 0.762 and x 0.119. This
        // runs once, so later resolution changes are not applied.
        float scalingFactor = currentRatio / desiredRatio;  //calculate the scaling factor for the current ratio versus the desired ratio

        Camera cam = GetComponent<Camera>();    //Get the component camera

        if (scalingFactor < 1.0f)   //Check the scaling factor and set rect values according with your needs, this code is just an example
        {
            Rect rect = cam.rect;
            rect.width = 1f;
            rect.height = scalingFactor;
            rect.x = 0;
            rect.y = (1f - scalingFactor) / 2f;
            cam.rect = rect;
        }
        else {
            float scalewidth = 1f / scalingFactor;

            Rect rect = cam.rect;
            rect.width = scalewidth;
            rect.height = 1f;
            rect.x = (1f - scalewidth) / 2f;
            rect.y = 0.0f;
            cam.rect = rect;
        }

    }

}
