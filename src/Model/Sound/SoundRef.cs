using System;

namespace Rendania.Model.Sound
{
    [Serializable]
    public class SoundRef
    {
    }
}
