// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Camera : Behaviour
{
    public static Camera main { get; set; }
    public float fieldOfView { get; set; }
    public float nearClipPlane { get; set; }
    public float farClipPlane { get; set; }
    public Rect rect { get; set; }
    public int cullingMask { get; set; }
    public CameraClearFlags clearFlags { get; set; }
    public RenderTexture targetTexture { get; set; }
}
}
