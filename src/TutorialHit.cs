/*
 * Measures the distance from this object to a target each time HandleHit runs.
 */
using UnityEngine;

public class TutorialHit : MonoBehaviour
{
    [SerializeField] private GameObject target;

    void HandleHit(int hitId)
    {
        float tempDistance = Vector3.Distance(transform.position,target.transform.position);
    }
}
