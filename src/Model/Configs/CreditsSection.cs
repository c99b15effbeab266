using System;
using UnityEngine;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A part of the credits: its image, its header and its lines
    /// </summary>
    [Serializable]
    public class CreditsSection
    {
        public Sprite image;
        public string header;
        public CreditsEntry[] credits;
    }
}
