/*
 * Keeps every building in one list and seals in another. The three typed views filter all with
 * OfType on each read and are left out of JSON, so only the two lists are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Newtonsoft.Json;

namespace Rendania.Model.State
{
    // The state of every building of the map, finished or not
    [Serializable]
    public class BuildingsState
    {
        public List<BuildingState> all = new List<BuildingState>();
        public List<SealState> seals = new List<SealState>();

        [JsonIgnore] public IEnumerable<WorkshopState> workshops => all.OfType<WorkshopState>();
        [JsonIgnore] public IEnumerable<CollectorState> collectors => all.OfType<CollectorState>();
        [JsonIgnore] public IEnumerable<FarmState> farms => all.OfType<FarmState>();
    }
}
