using System;

namespace Rendania.Services
{
    // One profile in the profiles manifest (Profiles.save)
    [Serializable]
    public class ProfileData
    {
        public long lastPickTime;
        public bool ironmanUnlocked;
    }
}
