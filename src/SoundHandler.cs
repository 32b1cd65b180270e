/*
 * Called with a nonzero state, plays a strike sound and sets a static flag that every instance
 * shares; a state of 0 only clears the flag.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
    public static bool isAtacking;

    [SerializeField] private AudioSource audioStrike;

    public void AttackState(int state)
    {
        if (state == 0)
        {
            isAtacking = false;
        } 
        else
        {
            isAtacking = true;
            audioStrike.Play();
        }
    }
}
