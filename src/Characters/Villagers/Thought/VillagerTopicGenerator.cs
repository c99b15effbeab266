/*
 * Topic generators that each return a thought for a villager, either a localization key or text,
 * or null when the topic does not apply. GetTopicThought stores the villager in a field and then
 * calls the subclass's GetInternalTought. The field therefore holds only the last villager passed,
 * and subclasses read it directly or through Race and State.
 */
using Rendania.Model;
using Rendania.Services;

namespace Rendania.Characters.Villagers.Thought
{
  public abstract class VillagerTopicGenerator : Serviceable
  {
    protected Villager villager;

    protected abstract string GetInternalTought();
    protected       RaceModel Race => villager.raceModel;
    protected       VillagerState           State    => villager.state;

    public string GetTopicThought( Villager villager )
    {
      this.villager = villager;
      return GetInternalTought();
    }
  }

  public class DeathTopic : VillagerTopicGenerator
  {
    protected override string GetInternalTought()
    {
      if ( State.isAlive )
        return null;

      return villager.GetLossText();
    }
  }

  public class LeavingTopic : VillagerTopicGenerator
  {
    protected override string GetInternalTought()
    {
      if ( !villager.leavingBrain.IsMarkedToLeave() )
        return null;

      return "Villagers_Thoughts_Leaving";
    }
  }

  public class BasicHouseTopic : VillagerTopicGenerator
  {
    private Season Season => CalendarService.Season;

    protected override string GetInternalTought()
    {
      if ( villager.HaveHouse() )
        return null;

      // A season not listed here throws, naming the season.
      switch ( Season )
      {
        case Season.Drizzle:
          return "Villagers_Thoughts_Homless_Drizzle";
        case Season.Clearance:
          return "Villagers_Thoughts_Homless_Clearance";
        case Season.Storm:
          return "Villagers_Thoughts_Homless_Storm";
        default:
          throw new System.NotImplementedException( Season.ToString() );
      }
    }
  }

  public class FoodTopic : VillagerTopicGenerator
  {
    protected override string GetInternalTought()
    {
      // Hunger is checked first, so a hungry villager never gets the low-food thought.
      if ( villager.IsImpactedBy( Race.hungerEffect ) )
        return "Villagers_Thoughts_Hungry";

      if ( GoodsService.CountStoredFood() < Settings.monitorsConfig.lowFoodMinToAlert )
        return "Villagers_Thoughts_LowFood";

      return null;
    }
  }

  public class ResolveTopic : VillagerTopicGenerator
  {
    protected override string GetInternalTought()
    {
      // The order sets priority: resolve at or above the reputation threshold wins over leaving or
      // favoritism.
      if ( ResolveService.GetRoundedResolveFor( Race.Name ) >= ResolveService.GetMinResolveForReputation( Race.Name ) )
        return "Villagers_Thoughts_HighResolve";

      if ( ResolveService.IsRaceLeaving( Race.Name ) )
        return "Villagers_Thoughts_LowResolve";

      if ( ResolveService.IsFavored( Race.Name ) )
        return "Villagers_Thoughts_UnfairTreatment_Beneficent";

      // Reached only when this race is not favored, so any favored race makes this villager a
      // victim.
      if ( ResolveService.IsAnyFavored() )
        return "Villagers_Thoughts_UnfairTreatment_Victim";

      return null;
    }
  }

  public class NeedsTopic : VillagerTopicGenerator
  {
    protected override string GetInternalTought()
    {
      // Iterates over a shuffled copy, so when several needs are missing a random one's text is
      // returned. Needs without thought text are skipped.
      foreach ( var model in Race.needs.ShuffleToNew() )
        if ( model.presentation.missingThought.HasText && !villager.IsImpactedBy( model.effect ) )
          return model.presentation.missingThought.Text;

      return null;
    }
  }
}
