using UnityEngine;

/// <summary>
/// An actor of an event scene. Its animations tell it when an action ends and which sounds play.
/// </summary>
public partial class EventActor : MonoBehaviour
{
    /// <summary>The last action that ended, by its animation's name.</summary>
    public string EndedAction { get; private set; }

    public void OnAnimationEvent(EventAnimatorListener.EventAnimationType type, string param)
    {
        switch (type) {
        case EventAnimatorListener.EventAnimationType.EndAction:
            EndedAction = param;
            SendMessageUpwards("OnEndAction", param, SendMessageOptions.DontRequireReceiver);
            break;
        case EventAnimatorListener.EventAnimationType.PlaySE:
            GameSystem.Instance.AudioManager.PlaySE(param);
            break;
        }
    }
}
