using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes the sender of an event on to whatever the scene wired to OnCallbackRecieved.
/// </summary>
public abstract class GameEventListener : MonoBehaviour
{
    public UnityEvent<object> OnCallbackRecieved = new UnityEvent<object>();

    public abstract void OnEventInvoked(object sender = null);
}
