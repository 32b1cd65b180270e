/*
 * A component whose public WinObject method has an empty body, so calling it has no effect.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SocialPlatforms;



public class WinnerReport : MonoBehaviour
{
    public void WinObject()
    {
        
    }
}
