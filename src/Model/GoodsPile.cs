using UnityEngine;

namespace Rendania.Model
{
    // The pile of a good laid on the ground
    public class GoodsPile : MonoBehaviour
    {
    }
}
