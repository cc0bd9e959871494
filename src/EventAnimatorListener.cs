using UnityEngine;

public class EventAnimatorListener : MonoBehaviour
{
    public enum EventAnimationType { EndAction = 0, PlaySE = 1 }

    /// <summary>
    /// Looked up on every access, searching this GameObject and then its parents for an EventActor.
    /// </summary>
    private EventActor actor
    {
        get { return GetComponentInParent<EventActor>();}
    }

    /// <summary>
    /// Both handlers pass the event's string on unchanged, tagged with its event type.
    /// </summary>
    protected void endActionEvent(string param)
    {
        actor.OnAnimationEvent(EventAnimationType.EndAction, param);
    }

    protected void playSEEvent(string param)
    {
        actor.OnAnimationEvent(EventAnimationType.PlaySE, param);
    }
}
