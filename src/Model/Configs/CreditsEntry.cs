using System;

namespace Rendania.Model.Configs
{
    // A line of the credits: a role and who had it
    [Serializable]
    public class CreditsEntry
    {
        public string role;
        public string name;
    }
}
