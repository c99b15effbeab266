/*
 * Keeps the glades listed in the map state and marks them discovered. RevealGladesAround finds the
 * undiscovered glades that have a field beside the given one, and Reveal flags each glade, logs
 * it, reports its danger level to the stats service and publishes it on OnGladeRevealed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IGladesService : IService
    {
        List<GladeState> Glades { get; }
        IObservable<GladeState> OnGladeRevealed { get; }

        void RevealGladesAround( Vector2Int field );
    }

    // The glades of the map; one is discovered when the forest next to it is opened
    public class GladesService : GameService, IGladesService
    {
        readonly Subject<GladeState> onGladeRevealed = new Subject<GladeState>();

        public List<GladeState> Glades => StateService.Map.glades;
        public IObservable<GladeState> OnGladeRevealed => onGladeRevealed;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void RevealGladesAround( Vector2Int field )
        {
            // A Manhattan distance of exactly 1 counts side neighbours only: for field (3,4), a
            // glade field at (3,5) matches, but (4,5) and (3,4) do not. ToList snapshots the
            // matches before Reveal changes their discovered flag.
            foreach ( var glade in Glades.Where( g => !g.discovered && g.fields.Any( f => Mathf.Abs( f.x - field.x ) + Mathf.Abs( f.y - field.y ) == 1 ) ).ToList() )
                Reveal( glade );
        }

        void Reveal( GladeState glade )
        {
            glade.discovered = true;
            Log.Info( $"[Glades] A {glade.dangerLevel} glade of {glade.fields.Count} fields discovered" );
            StatsService.GladeDiscovered( glade.dangerLevel );
            onGladeRevealed.OnNext( glade );
        }
    }
}
