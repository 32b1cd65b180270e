/*
 * Event listener that passes each event's sender to OnCallbackRecieved, if one is assigned.
 */
using MyBox;
using UnityEngine;


public class UIInputEventListener : GameEventListener
{
    public override void OnEventInvoked(object sender = null)
    {
        OnCallbackRecieved?.Invoke(sender);
    }
}
