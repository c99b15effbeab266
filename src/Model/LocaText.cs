using System;
using Rendania.Services;

namespace Rendania.Model
{
    /// <summary>
    /// A key into the texts of the current language
    /// </summary>
    [Serializable]
    public class LocaText
    {
        public string key;

        public string Text => TextsGatekeeper.GetText( key );
        public bool HasText => key.IsNotNone();

        public string GetText() => Text;

        public override string ToString() => Text;
    }
}
