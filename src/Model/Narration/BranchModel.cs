using UnityEngine;

namespace Rendania.Model.Narration
{
    // A point of a narration where the player picks one of its choices
    [CreateAssetMenu( menuName = "Rendania/Narration/Branch" )]
    public class BranchModel : SO
    {
        public ChoiceModel[] choices;
    }
}
