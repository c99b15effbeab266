/*
 * Makes copies of the glades fog, deep forest fog and clouds materials once the biome has loaded,
 * and publishes them through the blackboard service. Each frame it writes the serialized colors
 * and balance into those copies, and it destroys them on disable. SetUp must create the materials
 * before AssignRefs publishes them.
 */
using UnityEngine;

#nullable enable
namespace Rendania.View.Cameras {
  public class FogAnimator : GameMB {

    [Header("References")]
    [SerializeField] Material cloudsMaterial = default!;
    [SerializeField] Material deepForestFogMaterial = default!;
    [SerializeField] Material GladesFogMaterial = default!;

    [Header("To Animate")]
    [SerializeField] Color CloudsColor1;
    [SerializeField] Color CloudsColor2;
    [SerializeField] Color GladesFog1;
    [SerializeField] Color GladesFog2;
    [SerializeField] float GladesFogColorBalance;

    Material? gladesFog;
    Material? deepForestFog;
    Material? clouds;

    void Start() {
      BiomeService.AddLoadingCallback(SetUp);
    }

    void SetUp() {
      CreateMaterials();
      AssignRefs();
    }

    void CreateMaterials() {
      // The glades copy comes from the biome graphics, not from the serialized GladesFogMaterial
      // field. Working on copies means SetColor below changes these instances and leaves the
      // referenced assets untouched.
      gladesFog = Instantiate(BiomeService.Graphics.gladesDefaultFogMaterial);
      deepForestFog = Instantiate(deepForestFogMaterial);
      clouds = Instantiate(cloudsMaterial);
    }

    void AssignRefs() {
      GameBlackboardService.GladesFogMaterial.Value = gladesFog;
      GameBlackboardService.DeepForestFogMaterial.Value = deepForestFog;
      GameBlackboardService.CloudsMaterial.Value = clouds;
    }

    void OnDisable() {
      DestroyMaterials();
    }

    void DestroyMaterials() {
      if (gladesFog != null) {
        Destroy(gladesFog);
      }
      if (deepForestFog != null) {
        Destroy(deepForestFog);
      }
      if (clouds != null) {
        Destroy(clouds);
      }
    }

    void Update() {
      // Only clouds is checked because CreateMaterials makes all three together. After Destroy,
      // Unity's null comparison treats clouds as null, so the writes stop.
      if (clouds == null) {
        return;
      }
      
      clouds.SetColor("Color_DF25404", CloudsColor1);
      clouds.SetColor("Color_568AA749", CloudsColor2);
      gladesFog!.SetColor("Color_44E12C8B", GladesFog1);
      gladesFog.SetColor("Color_1", GladesFog2);
      gladesFog.SetFloat("_Color_Balance", GladesFogColorBalance);
    }

  }
}
