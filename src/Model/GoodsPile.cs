using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// The pile of a good laid on the ground
    /// </summary>
    public class GoodsPile : MonoBehaviour
    {
    }
}
