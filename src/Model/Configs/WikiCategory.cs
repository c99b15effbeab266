using System;

namespace Rendania.Model.Configs
{
    // A header that groups the entries of a wiki list
    [Serializable]
    public class WikiCategory
    {
        public string text;
    }
}
