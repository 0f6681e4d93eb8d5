/*
 * Sets this light's render mode and shadows at start from the quality option. Quality 2 forces
 * per-pixel lighting with soft shadows. Every other value, including out-of-range ones, forces
 * pixel mode only for the light tagged MainLight, leaves other lights on Auto and turns shadows
 * off.
 */
using UnityEngine;

public class lightShadowController : MonoBehaviour
{
    public void Start()
    {
        switch (GameManager.opt_quality) {
            case 0: //low quality
                // Cases 0, 1 and default share the same body. For example, a quality of 3 or -1
                // falls through to default and gives the same result as 0.
                if(gameObject.CompareTag("MainLight"))
                    GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
                else
                    GetComponent<Light>().renderMode = LightRenderMode.Auto;

                GetComponent<Light>().shadows = LightShadows.None;

                break;

            case 1: //med quality
                if(gameObject.CompareTag("MainLight"))
                    GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
                else
                    GetComponent<Light>().renderMode = LightRenderMode.Auto;

                GetComponent<Light>().shadows = LightShadows.None;

                break;

            case 2: //high quality
                    // Here every light, tagged or not, is forced to pixel mode and given soft
                    // shadows.
                    GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
                    GetComponent<Light>().shadows = LightShadows.Soft;

                break;

            default:
                if(gameObject.CompareTag("MainLight"))
                    GetComponent<Light>().renderMode = LightRenderMode.ForcePixel;
                else
                    GetComponent<Light>().renderMode = LightRenderMode.Auto;

                GetComponent<Light>().shadows = LightShadows.None;
                break;
        }
    }
}
