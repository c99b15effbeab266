using UnityEngine;

namespace Rendania.Model.Configs
{
    // A page of the in-game wiki
    [CreateAssetMenu( menuName = "Rendania/Wiki Topic" )]
    public class WikiTopic : SO
    {
    }
}
