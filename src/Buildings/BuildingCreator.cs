using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// Makes the object of a building in the game scene, of the kind its model is, with its look as a
  /// child; a new building gets a new state
  /// </summary>
  public class BuildingCreator : Serviceable
  {
    public Building CreateBuilding(BuildingModel model) =>
      Create(model, NewState(model, ConstructionService.GetConstructionCostFor(model)));

    /// <summary>
    /// Put down finished on the field, as if it had been built there.
    /// </summary>
    public Building CreateCompletedBuilding(BuildingModel model, Vector2Int field)
    {
      var building = Create(model, NewState(model, new Model.Good[0]));
      building.BuildingState.finished = true;
      building.Place(field.ToWorld());
      return building;
    }

    /// <summary>
    /// Its villagers come back inside as their roles resume and count themselves again; a relic's scouts
    /// resume without counting again, so a relic keeps its count.
    /// </summary>
    public Building Restore(BuildingState state)
    {
      if (!(state is RelicState))
        state.villagersInside = 0;
      var building = Create(Settings.GetBuilding(state.model), state);
      building.Restore();
      return building;
    }

    Building Create(BuildingModel model, BuildingState state)
    {
      var building = (Building)new GameObject(model.Name).AddComponent(GetKind(model));
      building.transform.SetParent(GameMB.GameController.transform);
      building.view = new GameObject("View").AddComponent<BuildingView>();
      building.view.transform.SetParent(building.transform, false);
      building.SetUp(model, state);
      return building;
    }

    BuildingState NewState(BuildingModel model, System.Collections.Generic.IEnumerable<Model.Good> cost)
    {
      var state = (BuildingState)Activator.CreateInstance(GetStateType(model));
      state.id = StateService.GetUniqueId();
      state.model = model.Name;
      state.deliveredGoods.SetLimits(cost);
      return state;
    }

    static Type GetKind(BuildingModel model) => model switch
    {
      WorkshopModel => typeof(Workshop),
      StorageModel => typeof(Storage),
      HouseModel => typeof(House),
      HearthModel => typeof(Hearth),
      InstitutionModel => typeof(Institution),
      RelicModel => typeof(Relic),
      CollectorModel => typeof(Collector),
      MineModel => typeof(Mine),
      ExtractorModel => typeof(Extractor),
      RainCatcherModel => typeof(RainCatcher),
      BlightPostModel => typeof(BlightPost),
      FarmfieldModel => typeof(Farmfield),
      FarmModel => typeof(Farm),
      CampModel => typeof(Camp),
      SealModel => typeof(Seal),
      TradingPostModel => typeof(TradingPost),
      _ => throw new NotImplementedException(model.GetType().Name)
    };

    static Type GetStateType(BuildingModel model) => model switch
    {
      WorkshopModel => typeof(WorkshopState),
      StorageModel => typeof(StorageState),
      HouseModel => typeof(HouseState),
      HearthModel => typeof(HearthState),
      InstitutionModel => typeof(InstitutionState),
      RelicModel => typeof(RelicState),
      CollectorModel => typeof(CollectorState),
      MineModel => typeof(RecipesBuildingState<MineProductionState>),
      ExtractorModel => typeof(RecipesBuildingState<ExtractorProductionState>),
      RainCatcherModel => typeof(RecipesBuildingState<RainCatcherProductionState>),
      BlightPostModel => typeof(BlightPostState),
      FarmfieldModel => typeof(FarmfieldState),
      FarmModel => typeof(FarmState),
      CampModel => typeof(ProductionBuildingState),
      SealModel => typeof(SealState),
      TradingPostModel => typeof(BuildingState),
      _ => throw new NotImplementedException(model.GetType().Name)
    };
  }
}
