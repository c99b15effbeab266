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

        public string GetText() => Text;

        public override string ToString() => Text;
    }
}
