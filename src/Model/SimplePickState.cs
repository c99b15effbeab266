/*
 * Minimal pick state stored as plain id, option count and type fields, exposed through IPickState
 * properties that JSON serialization skips.
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Model
{
    public class SimplePickState : IPickState
    {
        public int id;
        public int optionsAmount;
        public PickStateType type;

        [JsonIgnore] public int Id => id;
        [JsonIgnore] public int OptionsAmount => optionsAmount;
        [JsonIgnore] public PickStateType Type => type;
    }
}
