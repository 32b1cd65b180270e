using UnityEngine;

/// <summary>
/// The health bar fills of a fighter's bout, 1 being full; TimeManager compares them at 0:00.
/// </summary>
public class DamageManager : MonoBehaviour
{
    public float fillPlayer = 1f;
    public float fillOpponent = 1f;
}
