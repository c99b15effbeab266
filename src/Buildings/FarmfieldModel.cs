using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Farmfield" )]
    public class FarmfieldModel : BuildingModel
    {
        Farmfield prefabObject;

        /// <summary>
        /// Made in code the first time it is asked for, inactive, for the fields to be cloned from.
        /// </summary>
        public Farmfield prefab
        {
            get
            {
                if ( prefabObject != null )
                    return prefabObject;

                var go = new GameObject( Name );
                go.SetActive( false );
                prefabObject = go.AddComponent<Farmfield>();
                prefabObject.view = new GameObject( "View" ).AddComponent<BuildingView>();
                prefabObject.view.transform.SetParent( go.transform, false );
                return prefabObject;
            }
        }
    }
}
