using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scene's controller: it shows the views of the animals in the current area.
/// </summary>
public partial class AbstractController : MonoBehaviour
{
    protected Dictionary<uint, AnimalView> views = new Dictionary<uint, AnimalView>();

    /// <summary>The area whose views are shown.</summary>
    public AreaName ShownArea { get; protected set; }

    /// <summary>
    /// Brings the views in line with the world: a view for each living, visible animal in the
    /// player's area, none for the others.
    /// </summary>
    public void ReloadMapParts()
    {
        HumanData player = WorldData.PlayerData;
        if (player == null) {
            return;
        }
        ShownArea = player.NowArea;
        List<AnimalData> here = WorldData.GetAreaAnimals(ShownArea);
        foreach (uint id in new List<uint>(views.Keys)) {
            AnimalView view = views[id];
            if (view == null || !here.Exists(a => a.AnimalId == id)) {
                if (view != null) {
                    view.Data.ViewObject = null;
                    Destroy(view.gameObject);
                }
                views.Remove(id);
            }
        }
        foreach (AnimalData animal in here) {
            if (!views.ContainsKey(animal.AnimalId)) {
                views[animal.AnimalId] = AnimalView.Create(animal, transform);
            }
        }
    }
}
