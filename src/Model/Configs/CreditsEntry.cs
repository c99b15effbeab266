using System;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A line of the credits: a role and who had it
    /// </summary>
    [Serializable]
    public class CreditsEntry
    {
        public string role;
        public string name;
    }
}
