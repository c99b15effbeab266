using System;
using Rendania.Buildings;

namespace Rendania.View.HUD
{
    /// <summary>
    /// What the player is about to build: put down by the pointer, updated each frame until it is done or cancelled
    /// </summary>
    public interface IBuildingRequest : IDisposable
    {
        BuildingModel Model { get; }

        void SetUp();
        void Update();
        string GetConstructionText();
    }
}
