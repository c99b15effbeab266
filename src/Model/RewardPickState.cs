/*
 * Saved state of an effect reward pick for Newtonsoft.Json; only the public fields are stored,
 * while the IPickState properties are ignored and derived from them, with Type fixed to Effect and
 * OptionsAmount taken from the options count.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Rendania.Model.State;

namespace Rendania.Model
{
    public class RewardPickState : IPickState
    {
        public GameDate date;
        public int seed;
        public bool isExtra;
        public int id;
        public string viewConfiguration;
        public List<string> options;

        [JsonIgnore] public int Id => id;
        [JsonIgnore] public int OptionsAmount => options.Count;
        [JsonIgnore] public PickStateType Type => PickStateType.Effect;
    }
}
