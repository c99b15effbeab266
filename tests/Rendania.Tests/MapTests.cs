/*
 * Checks a freshly generated map, then opens a glade by cutting a resource on its edge. The first
 * glade starts discovered, and every other glade is level 1 and hidden under an active fog. Every
 * field outside the glades holds a natural resource. Removing a glade-edge resource next to a
 * hidden glade discovers it, turns its fog off and starts the fog particles. Two villagers spawned
 * in a row get different positions.
 */
using System.Linq;
using Rendania.Controller;
using Rendania.MapObjects;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class MapTests
    {
        [Fact]
        public void MapIsGeneratedAndAGladeOpensWhenItsEdgeIsCut() // J31
        {
            TestHost.Start();
            var glades = Serviceable.GladesService.Glades;
            var map = Serviceable.StateService.Map;
            Assert.True( glades.Count >= 2 && glades[0].discovered && glades.Skip( 1 ).All( g => g.level == 1 && !g.discovered ) );
            // Resources fill every field not inside a glade: a 10 by 10 map whose glades hold 30
            // fields must have 70 natural resources.
            Assert.Equal( map.width * map.height - glades.Sum( g => g.fields.Count ), Serviceable.ResourcesService.NaturalResources.Count );
            EngineLoop.Run( 2 );
            // Fogs are gathered with inactive ones included, so the counts below compare active
            // against all.
            var fogs = Object.FindObjectOfType<GladesFogController>().GetComponentsInChildren<GladeFog>( true );
            Assert.Equal( glades.Count - 1, fogs.Count( f => f.gameObject.activeSelf ) );
            Assert.True( Object.FindObjectOfType<ForestAnimationsController>().GetComponent<Animator>().GetBool( "Drizzle" ) );

            var glade = glades[1];
            // A distance of exactly 1 picks only edge resources orthogonally beside a field of the
            // hidden glade, since diagonal neighbours lie about 1.414 apart.
            var edge = Serviceable.ResourcesService.NaturalResources.Values.First( r => r.State.isGladeEdge && glade.fields.Any( f => Vector2Int.Distance( f, r.State.field ) == 1f ) );
            Serviceable.ResourcesService.RemoveResource( edge );
            EngineLoop.Run( 2 );
            Assert.True( glade.discovered );
            Assert.Equal( glades.Count - 2, fogs.Count( f => f.gameObject.activeSelf ) );
            Assert.True( Object.FindObjectOfType<GladesFogController>().GetComponentInChildren<ParticleSystem>().isPlaying );

            var human = Serviceable.Settings.GetRace( "Human" );
            var first = Serviceable.VillagersService.SpawnNewVillager( human ).Position;
            var second = Serviceable.VillagersService.SpawnNewVillager( human ).Position;
            Assert.NotEqual( first, second );
        }
    }
}
