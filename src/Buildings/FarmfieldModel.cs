using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Farmfield")]
  public class FarmfieldModel : BuildingModel
  {
    Farmfield prefabObject;

    /// <summary>
    /// Made in code the first time it is asked for, for the fields to be cloned from: as a prefab it is active,
    /// kept out of the scene under an inactive holder.
    /// </summary>
    public Farmfield prefab
    {
      get
      {
        if (prefabObject != null)
          return prefabObject;

        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var go = new GameObject(Name);
        go.transform.SetParent(holder.transform);
        prefabObject = go.AddComponent<Farmfield>();
        prefabObject.view = new GameObject("View").AddComponent<BuildingView>();
        prefabObject.view.transform.SetParent(go.transform, false);
        return prefabObject;
      }
    }
  }
}
