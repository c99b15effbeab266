using System;
using Rendania.Services;

namespace Rendania.Model
{
    // A key into the texts of the current language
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
