using Rendania.Characters.Villagers.Thought;
using Rendania.Services;
using System.Collections.Generic;
using System.Linq;
using static Rendania.Services.ListShuffler;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// This thought generator takes into account the priority of each matching thoughts.
    /// Thoughts with higher priority are shown primarily. Only when there is none thought with such priority,
    /// thoughts with lover priority are shown.
    /// Possiblity for immo should be covered by last core needs though, so there is no need low prioritiy thoughts
    /// for that 
    /// </summary>
    public class VillagerThoughtGenerator : Serviceable
    {
        private const float minSecForAnyThoughts = 10;

        private Villager villager;

        /// <summary>
        /// Tiers are checked in order, from death down to needs. The first thought found in a tier
        /// wins, and topics within a tier are shuffled so equal-priority thoughts vary.
        /// </summary>
        private readonly List<List<VillagerTopicGenerator>> topicTiers = new()
        {
            new() { new DeathTopic() },
            new() { new LeavingTopic() },
            new() { new FoodTopic(), new BasicHouseTopic() },
            new() { new ResolveTopic() },
            new() { new NeedsTopic() }
        };

        public string GetThought(Villager villager)
        {
            this.villager = villager;

            return GetText(GetThoughtFor(villager));
        }

        private string GetThoughtFor(Villager villager)
        {
            // Newly arrived villagers get the default thought until the minimum number of seconds
            // has passed since their arrival.
            if (ToEarlyForAnyThoughts()) return "Villagers_Thoughts_Default";

            foreach (var tier in topicTiers)
            {
                foreach (VillagerTopicGenerator t in tier.Shuffle())
                {
                    string thought = t.GetTopicThought(villager);

                    if (thought != null) return thought;
                }
            }

            // The default key is also used when no topic produces a thought.
            return "Villagers_Thoughts_Default";
        }

        private bool ToEarlyForAnyThoughts() => GameTime < villager.state.arrivalTime + minSecForAnyThoughts;
    }
}
