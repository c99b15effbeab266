/*
 * Covers each glade with fog and plays one shared reveal effect where a glade is revealed. Start
 * does nothing without MB.Controller; otherwise it waits until the game is ready. The reveal
 * subscription then lives as long as this component. Each glade gets a fog entry, reused or
 * created by index, and the remaining entries are hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Controller {

public class GladesFogController : GameMB  {

    [SerializeField] ParticleSystem revealEffect;
    [SerializeField] FogParticleSize[] sizes;
    [SerializeField] List<GladeFog> fog;

    void Start() {

        if (MB.Controller == null) { return; }
        
        CallWhenGameReady(SetUp);

    }
    

    void SetUp() {

        PrepareForReavel();
        SetUpInitialFog();

    }


    void PrepareForReavel() {

        GameMB.GladesService.OnGladeRevealed.Subscribe(OnGladRevealed).AddTo(this);

    }


    void SetUpInitialFog() {

        int i = 0;
        foreach (GladeState g in GameMB.GladesService.Glades) {
            this.GetOrCreate(fog, i++).SetUp(g);
        }

        this.HideRest(fog, i);

    }


    void OnGladRevealed(GladeState glade) {
        ShowRevealEffect(glade.fields);
    }


    void ShowRevealEffect(List<Vector2Int> fields) {

        Vector2Int middlePos = GetMiddleFor(fields);

        revealEffect.SetActive(true);
        revealEffect.transform.localPosition = middlePos.ToWorld();
        revealEffect.transform.localScale = GetScaleFor(fields.Count);

        // Clearing before Play restarts the effect cleanly if a previous reveal is still playing.
        revealEffect.Clear();
        revealEffect.Play();

    }


    /// <summary>
    /// Expects sizes in ascending minFields and returns the largest one that fits: with minimums 0,
    /// 10 and 30, a count of 15 uses index 1.
    /// </summary>
    Vector3 GetScaleFor(int count) {
        for (int i = sizes.Length - 1; i >= 0; i--) {
            if (count >= sizes[i].minFields) {
                return new Vector3(sizes[i].scale, sizes[i].scale, sizes[i].scale);
            }
        }
        Debug.LogError($"Can't find scale for {count} fields");
        return Vector3.one;
    }


    Vector2Int GetMiddleFor(List<Vector2Int> fields) {
        // Averages are cast to int, so (1,1) and (2,4) average (1.5, 2.5) and give (1,2). Average
        // throws on an empty list.
        return new Vector2Int((int)fields.Average(f => f.x), (int)fields.Average(f => f.y));
    }



    void EditorSetUp() {

        this.EnsureArray(fog, out fog);

    }

    [Serializable] public class FogParticleSize {
        public int minFields;
        public float scale;
    }
    


}

}
