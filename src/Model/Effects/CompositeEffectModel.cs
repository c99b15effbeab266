/*
 * Bundles several effects into one: applying or removing it forwards the call to every nested
 * effect in rewards, with the context translated by GetNestedContextType and
 * GetNestedContextModel. Preview, amount text, float amount, tooltip footnote and state preview
 * can each be delegated to one nested effect chosen by an index field, with a matching flag
 * deciding whether to delegate. The description is built from dynamicDescriptionArgs, where each
 * TextArg pulls a text from a nested effect. GetDescriptionArgument exposes those texts so that an
 * outer composite can read them in turn.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Composite")]
    public class CompositeEffectModel : EffectModel
    {
        /// <summary>
        /// Each entry becomes one format argument of the description, in array order.
        /// </summary>
        [SerializeField] private TextArg[] dynamicDescriptionArgs;
        public bool isPerk = true;
        public EffectModel[] rewards;
        public bool showEffectsAsPerks;

        [Tooltip(
            "Normally the composite effect fits only if all nested effects fits as well. Use this option to change it so if only one of the nested effects fits - this effect can be drawn.")]
        public bool anyNestedToFit;

        public bool hasNestedPreview;
        /// <summary>
        /// Whenever hasNestedPreview is set, this must index an existing entry in rewards, or the
        /// array access throws.
        /// </summary>
        public int nestedPreviewIndex;

        [Header("Amount")]
        public bool hasNestedAmount;
        /// <summary>
        /// Fixed text returned by GetAmountText when hasNestedAmount is off.
        /// </summary>
        public string amountText;
        public int nestedAmountEffectIndex;
        public bool hasNestedFloatAmount;
        public int nestedFloatAmountEffectIndex;

        [Header("Dynamic Retroactive Preview")]
        public bool hasNestedRetroactivePreview;
        public int nestedRetroactivePreviewEffectIndex;

        [Header("Dynamic State Preview")]
        public bool hasNestedStatePreview;
        public int nestedStatePreviewEffectIndex;

        public override bool IsPerk => isPerk;
        protected override string FormatedDescription => TryFormatDescription();
        protected override string GetDescriptionInfo => $"{dynamicDescriptionArgs.Length} parameters will be taken from Dynamic Description Args";
        private string AmountPreview => GetAmountText();

        private string TryFormatDescription()
        {
            // Args are rebuilt on every read, so the description follows the current nested
            // values. For example, an arg {sourceIndex 1, Amount} puts rewards[1]'s amount text
            // into {0}.
            string localizationKey = description.key;
            object[] args = CreateDynamicArgs();
            return GetText(localizationKey, args);
        }

        private string[] CreateDynamicArgs() => Array.ConvertAll(dynamicDescriptionArgs, GetTextArg);

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            foreach (EffectModel r in rewards)
            {
                // When showEffectsAsPerks is set, each nested effect goes through Apply; otherwise
                // it goes through ConsumeAsNonPerk. Both calls get the same translated context.
                if (showEffectsAsPerks)
                {
                    r.Apply(GetNestedContextType(contextType), GetNestedContextModel(contextType, contextModel), contextId);
                }
                else
                {
                    r.ConsumeAsNonPerk(GetNestedContextType(contextType), GetNestedContextModel(contextType, contextModel), contextId);
                }
            }
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            foreach (EffectModel r in rewards)
            {
                // Remove is called on every nested effect regardless of showEffectsAsPerks.
                r.Remove(GetNestedContextType(contextType), GetNestedContextModel(contextType, contextModel), contextId);
            }
        }

        public override void PreviewStart(EffectContextType contextType, int contextId)
        {
            if (hasNestedPreview)
            {
                rewards[nestedPreviewIndex].PreviewStart(contextType, contextId);
            }
        }

        public override void PreviewEnd(EffectContextType contextType, int contextId)
        {
            if (hasNestedPreview)
            {
                rewards[nestedPreviewIndex].PreviewEnd(contextType, contextId);
            }
        }

        public override string GetAmountText()
        {
            if (!hasNestedAmount)
            {
                return amountText;
            }

            return rewards[nestedAmountEffectIndex].GetAmountText();
        }

        public override float GetFloatAmount()
        {
            if (!hasNestedFloatAmount)
            {
                return base.GetFloatAmount();
            }

            return rewards[nestedFloatAmountEffectIndex].GetFloatAmount();
        }

        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => GetDefaultColor();
        public override bool HasImpactOn(BuildingModel building)
        {
            // The debug check covers only a composite that lists itself directly in rewards.
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(
                    rewards.Any(r => r == this),
                    $"{this} has itself in effects!"
                );
            }

            return rewards.Any(r => r.HasImpactOn(building));
        }

        public override bool CanBeDrawn()
        {
            // The composite's own drawing rules are checked first. anyNestedToFit then decides
            // between requiring every nested effect to be drawable or just one.
            if (!base.CanBeDrawn())
            {
                return false;
            }

            if (!anyNestedToFit)
            {
                return AllNestedFits();
            }

            return AnyNestedFits();
        }

        private bool AnyNestedFits() => rewards.Any(r => r.CanBeDrawn());

        private bool AllNestedFits() => rewards.All(r => r.CanBeDrawn());

        /// <summary>
        /// Reads nestedStatePreviewEffectIndex without checking hasNestedStatePreview.
        /// </summary>
        public EffectModel GetNestedEffectForStatePreview() => rewards[nestedStatePreviewEffectIndex];

        public override string GetTooltipFootnote()
        {
            if (!hasNestedRetroactivePreview)
            {
                return base.GetTooltipFootnote();
            }

            return rewards[nestedRetroactivePreviewEffectIndex].GetTooltipFootnote();
        }

        public string GetTextArg(TextArg arg)
        {
            // Each TextArg reads from rewards[sourceIndex]. NestedArg0 to NestedArg3 ask that
            // effect for one of its own description arguments, which for a nested composite
            // resolves through its dynamicDescriptionArgs. Any other type throws
            // NotImplementedException.
            return arg.type switch
            {
                TextArgType.Amount => rewards[arg.sourceIndex].GetAmountText(),
                TextArgType.Description => rewards[arg.sourceIndex].Description,
                TextArgType.RawAmount => rewards[arg.sourceIndex].GetRawAmountText(),
                TextArgType.NestedArg0 => rewards[arg.sourceIndex].GetDescriptionArgument(0),
                TextArgType.NestedArg1 => rewards[arg.sourceIndex].GetDescriptionArgument(1),
                TextArgType.NestedArg2 => rewards[arg.sourceIndex].GetDescriptionArgument(2),
                TextArgType.NestedArg3 => rewards[arg.sourceIndex].GetDescriptionArgument(3),
                _ => throw new NotImplementedException(arg.type.ToString()),
            };
        }

        public override string GetDescriptionArgument(int index)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(dynamicDescriptionArgs.HasIndex(index), $"{this} has no dynamic description argument on index {index}!");
            }
            // With assertions off, an index outside dynamicDescriptionArgs throws from the array
            // access.
            return GetTextArg(dynamicDescriptionArgs[index]);
        }
    }

    [Serializable]
    public class TextArg
    {
        public int sourceIndex;
        public TextArgType type;
    }
}
