using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EventActor : MonoBehaviour
{
    public void OnAnimationEvent(EventAnimatorListener.EventAnimationType a0, string a1) { throw new System.NotImplementedException(); }
}
