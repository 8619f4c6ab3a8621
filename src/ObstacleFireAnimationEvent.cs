/*
 * Goes on the NPC model so its throw animation event is forwarded by SendMessage to the object in
 * mNotifyEvent; nothing happens if it is unset, and no error is raised if no receiver exists.
 */
using UnityEngine;

public class ObstacleFireAnimationEvent : MonoBehaviour
{
    public GameObject mNotifyEvent;

    public void OnAnimationEvent_Throw()
    {
        if (this.mNotifyEvent != null)
        {
            this.mNotifyEvent.SendMessage("OnAnimationEvent_Throw", SendMessageOptions.DontRequireReceiver);
        }
    }
}
