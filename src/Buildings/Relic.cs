using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
    public class Relic : GameMB
    {
        public RelicModel model;
        public RelicState state;

        /// <summary>
        /// No decision taken yet counts as the first.
        /// </summary>
        public int GetSafeDecisionIndex() => Mathf.Max( 0, state.decisionIndex );
    }
}
