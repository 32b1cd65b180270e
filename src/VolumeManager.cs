/*
 * Attaches as a component, but its Start and Update methods do nothing.
 */
using UnityEngine;

public class VolumeManager : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
