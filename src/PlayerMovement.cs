using UnityEngine;

/// <summary>
/// The player's control of the fighter; the round scripts only switch it on and off.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
}
