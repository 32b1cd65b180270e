using UnityEngine;

/// <summary>
/// The opponent's fighting; the round scripts only switch it on and off.
/// </summary>
public class AIController : MonoBehaviour
{
    public void AIStoppped()
    {
        enabled = false;
    }
}
