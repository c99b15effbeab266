using Rendania.Controller;
using Rendania.Model;
using UnityEngine;

namespace Rendania
{
    public abstract class SO : ScriptableObject
    {
        public static MainController Controller => Serviceable.Controller;
        public static Settings Settings => Serviceable.Settings;

        public string Name => name;
    }
}
