// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
namespace UnityEngine {
public partial struct Vector3 {
    public static Vector3 operator +(Vector3 a, Vector3 b) { throw null; }
    public static Vector3 operator -(Vector3 a, Vector3 b) { throw null; }
    public static Vector3 operator -(Vector3 a) { throw null; }
    public static Vector3 operator *(Vector3 a, float b) { throw null; }
    public static Vector3 operator *(float b, Vector3 a) { throw null; }
    public static Vector3 operator /(Vector3 a, float b) { throw null; }
    public static bool operator ==(Vector3 a, Vector3 b) { throw null; }
    public static bool operator !=(Vector3 a, Vector3 b) { throw null; }
    public override bool Equals(object o) { throw null; }
    public override int GetHashCode() { throw null; }
    public static implicit operator Vector2(Vector3 v) { throw null; }
}
public partial struct Quaternion { public static Vector3 operator *(Quaternion q, Vector3 v) { throw null; } public static Quaternion operator *(Quaternion q, Quaternion v) { throw null; } }
public partial struct Color { public Color(float r, float g, float b, float a) { throw null; } public Color(float r, float g, float b) { throw null; } public static implicit operator Color(Color32 c) { throw null; } }
public partial class Object { public static implicit operator bool(Object o) { throw null; } public static void Destroy(Object o, float t) { throw null; } public static T Instantiate<T>(T o, Transform p) where T : Object { throw null; } }
public partial class GameObject { public GameObject() {} public GameObject(string n) {} public string tag { get; set; } public bool activeInHierarchy { get; set; } }
public partial class Transform : System.Collections.IEnumerable { }
public partial class Component { public string tag { get; set; } public T[] GetComponents<T>() { throw null; } }
}
