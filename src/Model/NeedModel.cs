/*
 * Defines a need as a Unity ScriptableObject asset made from the editor menu, holding its order,
 * category, presentation, resolve effect and prohibition settings with optional penalty effects.
 * Its display text and preview icon are read through the presentation and effect objects.
 */
using Rendania.Model.Needs;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Need")]
    public class NeedModel : SO, IPreviewableModel
    {
        public int order;
        public NeedPresentationModel presentation;
        public NeedCategoryModel category;
        public ResolveEffectModel effect;

        [Header("Consumption Control")]
        public bool canBeProhibited;

        public bool requiresInstitution;

        [AllowedNull]
        public GoodModel referenceGood;

        [AllowedNull]
        public ResolveEffectModel equalProhibitionPenalty;

        [AllowedNull]
        public ResolveEffectModel unfairProhibitionPenalty;

        public bool isVisible = true;

        /// <summary>
        /// The name comes from the effect, not the presentation, so effect must be assigned before
        /// this is read.
        /// </summary>
        public string DisplayName => effect.displayName.Text;
        public string Description => presentation.GetDescription(effect);
        public LocaText OrderDescription => presentation.orderDescription;
        Sprite IPreviewableModel.Icon => GetIcon();

        private string NewName
        {
            get => Name;
            set => Rename(value);
        }

        public override string ToString() { return Name; }

        private Sprite GetIcon()
        {
            // Yields null when no presentation is assigned, so the preview icon is then null.
            var icon = presentation?.GetIcon();
            return icon;
        }
    }
}
