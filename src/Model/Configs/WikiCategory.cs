using System;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A header that groups the entries of a wiki list
    /// </summary>
    [Serializable]
    public class WikiCategory
    {
        public string text;
    }
}
