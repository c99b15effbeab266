/*
 * Charms up to amount living villagers who lack the configured perk. It counts the eligible
 * villagers, shuffles them, pushes the main firekeeper and the context relic's workers to the end,
 * then charms from the front of that list. Charming gives the perk, writes -1000 into
 * lastNeedsFulfillment, stops the villager's current action and posts news whose broadcaster
 * selects that villager. Removal strips the perk from up to amount villagers holding it, whether
 * or not this effect gave it to them.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Services;
using Rendania.Services.Monitors;
using UnityEngine;

namespace Rendania.Model.Effects
{
    /// <summary>
    /// Applies a villager perk to a number of villagers and stops their current actions.
    /// The main firekeeper and the workers of the context relic are picked last.
    /// <br/><br/>
    /// This effect will ignore villagers that are:<br/>
    /// - Dead<br/>
    /// - Already having the perk<br/>
    /// <br/><br/>
    /// <b>Variables:</b><br/>
    /// - Amount - Number of villagers that will be casted<br/>
    /// - News - Description of each news with Villager Name and Profession keyword ({0} - Villager Name, {1} - Profession)<br/>
    /// - News Description - Common base description for all news about casted villagers ({0} - effect name)<br/>
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Charm Villagers")]
    public class CharmVillagersEffectModel : BaseAmountEffectModel
    {
        /// <summary>
        /// The perk's Name is the key used both to skip villagers who already hold it and to find
        /// holders on removal.
        /// </summary>
        [SerializeField] private VillagerPerkModel villagerPerk;
        public AlertSeverity newsSeverity = AlertSeverity.Warning;
        public bool publishNews;
        public LocaText news;
        public LocaText newsDescription;

        public override bool IsPositive => false;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            // The count is clamped to the eligible villagers so the loop never indexes past the
            // ordered list. For example, amount 3 with 2 eligible villagers charms 2, and 0
            // eligible charms none.
            int toCharm = Mathf.Min(amount, SO.VillagersService.Villagers.Values.Count(CanBePicked));
            List<Villager> possible = GetOrderedVillagers(contextId);
            for (int i = 0; i < toCharm; i++)
            {
                Charm(possible[i]);
            }
        }

        private List<Villager> GetOrderedVillagers(int contextId)
        {
            // Shuffling before the stable sort keeps a random order inside each priority group, so
            // which villagers get charmed varies between applications.
            List<Villager> possible = SO.VillagersService.Villagers.Values.Where(CanBePicked).ToList().Shuffle();
            return OrderVillager(possible, contextId);
        }

        private List<Villager> OrderVillager(List<Villager> possible, int contextId)
        {
            // relic stays null when the context id is not a building or not a Relic; ThenBy then
            // sees null for every villager and leaves the order unchanged.
            Relic relic = SO.BuildingsService.HasBuilding(contextId) && SO.BuildingsService.GetBuilding(contextId) is Relic r
                ? r
                : null;
            // The first worker of the first hearth is taken as the main firekeeper; First throws
            // if there is no hearth or that hearth has no workers.
            int mainFirekeeper = SO.BuildingsService.Hearths.First().Value.Workers.First();
            // false sorts before true, so the main firekeeper goes last of all, and among the
            // rest, relic workers come after everyone else. For example, shuffled [A, F, R, B],
            // with F the firekeeper and R a relic worker, becomes [A, B, R, F].
            return possible
                  .OrderBy(v => v.Id == mainFirekeeper)
                  .ThenBy(v => relic?.Workers.Contains(v.Id))
                  .ToList();
        }

        private void Charm(Villager villager)
        {
            villager.state.lastNeedsFulfillment = -1000f;
            villager.ApplyOtherPerk(villagerPerk);
            villager.role.StopCurrentAction();
            PublishNews(villager);
        }

        private void PublishNews(Villager villager)
        {
            // News is posted for every charmed villager; the briefing formats newsDescription with
            // this effect's DisplayName.
            SO.NewsService.PublishNews(
                news: GetNewsText(villager),
                briefing: GetText(newsDescription.key, DisplayName),
                severity: newsSeverity,
                broadcaster: CreateBroadcaster(villager));
        }

        private IBroadcaster CreateBroadcaster(Villager villager)
        {
            return new RemoteBroadcaster(
                onBroadcast: () => FocusVillager(villager)
            );
        }

        /// <summary>
        /// The broadcaster can fire at any time after the news is posted, so the captured villager
        /// is checked for null before being selected.
        /// </summary>
        private void FocusVillager(Villager villager)
        {
            if (villager != null)
            {
                villager.Pick();
            }
        }

        private string GetNewsText(Villager villager)
        {
            // {0} receives the villager's display name and {1} its profession's display name.
            return GetText(news.key, villager.GetDisplayName(), villager.professionModel.displayName);
        }

        protected virtual bool CanBePicked(Villager villager)
        {
            // Checking the perk by Name skips villagers who already hold it, so the same villager
            // is never charmed twice by this perk.
            return villager.state.isAlive && !villager.state.perks.otherPerks.Contains(villagerPerk.Name);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // Villagers are walked in the service's enumeration order, and the perk is removed
            // from the first amount holders found; with amount 2 and three holders, the third
            // keeps it.
            int removed = 0;
            foreach (Villager v in SO.VillagersService.Villagers.Values)
            {
                if (!v.state.perks.otherPerks.Contains(villagerPerk.Name))
                {
                    continue;
                }

                removed++;
                v.RemoveOtherPerk(villagerPerk);
                if (removed >= amount)
                {
                    break;
                }
            }
        }

        public override bool HasImpactOn(BuildingModel building) => false;

        protected override Color GetTypeColor() => GetAmountColor(amount, true);
    }
}
