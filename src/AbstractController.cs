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

    /// <summary>True when someone entered or left the shown area since the parts were reloaded.</summary>
    public bool IsChangedActiveList
    {
        get { return WorldData.ListAnimals.Exists(a => a.IsActive != isShown(a)); }
    }

    /// <summary>A living, visible animal in the shown area: it is on the active list (it thinks each frame).</summary>
    private bool isShown(AnimalData animal)
    {
        return animal.NowArea.IsEqual(ShownArea) && !animal.IsHide && animal.IsLiving;
    }

    /// <summary>
    /// Brings the views and the active list in line with the world: a view for each living,
    /// visible animal in the player's area, none for the others; those are active, the others not.
    /// </summary>
    public void ReloadMapParts()
    {
        HumanData player = WorldData.PlayerData;
        if (player == null) {
            return;
        }
        ShownArea = player.NowArea;
        List<AnimalData> here = WorldData.GetAreaAnimals(ShownArea);
        foreach (AnimalData animal in WorldData.ListAnimals) {
            if (animal.IsActive != isShown(animal)) {
                animal.IsActive = !animal.IsActive;
                WorldData.isChangeActiveList = true;
            }
        }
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
