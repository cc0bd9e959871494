using UnityEngine;

/// <summary>
/// A short visual effect that removes itself when it has played.
/// </summary>
public partial class Effect : MonoBehaviour
{
    /// <summary>Seconds the effect lives.</summary>
    public float LifeTime = 2f;
    /// <summary>Draw order among the effects.</summary>
    public int Order { get; private set; }

    public static Effect Create(string name, int order)
    {
        GameObject prefab = Resources.Load<GameObject>("Effect/" + name);
        if (prefab == null) {
            return null;
        }
        GameObject go = Instantiate(prefab);
        go.name = name;
        Effect effect = go.GetComponent<Effect>();
        if (effect == null) {
            effect = go.AddComponent<Effect>();
        }
        effect.Order = order;
        Destroy(go, effect.LifeTime);
        return effect;
    }
}
