using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    [Serializable]
    public class BuildingsState
    {
        public List<StorageState> storages = new List<StorageState>();
        public List<SealState> seals = new List<SealState>();
    }
}
