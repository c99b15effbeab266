using System;
using Rendania.Buildings;

namespace Rendania.View.HUD
{
    // What the player is about to build: put down by the pointer, updated each frame until it is done or cancelled
    public interface IBuildingRequest : IDisposable
    {
        BuildingModel Model { get; }

        void SetUp();
        void Update();
        string GetConstructionText();
    }
}
