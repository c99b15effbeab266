using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Loca" )]
    public class LocaConfig : SO
    {
        /// <summary>
        /// Code of the language whose texts stand in for keys missing from the current one.
        /// </summary>
        public string fallbackLoca = "en";
        public LanguageConfig[] languages;
    }
}
