using System;

namespace Rendania
{
    // A task of the game scene ended because the game scene is gone
    public class GameStoppedException : Exception
    {
    }
}
