/*
 * Plays the current season on the forest animator, follows season changes, and pushes wind
 * settings to global shader properties.
 */
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.MapObjects
{
    public class ForestAnimationsController : GameMB
    {
        [Header("References")]
        [SerializeField] private Animator animator;

        [Header("To Animate")]
        [SerializeField] private float windSpeed;
        [SerializeField] private float windStrenght;
        [SerializeField] private Vector2 windDirection;

        private void Start()
        {
            // Setup waits for the game to be ready because it reads CalendarService.
            CallWhenGameReady(SetUp);
        }

        private void SetUp()
        {
            AnimateSeason(CalendarService.Season);
            CalendarService.OnSeasonChanged.Subscribe(AnimateSeason);
        }


        private void AnimateSeason(Model.Season season)
        {
            // The trigger name is the season's enum name, so the animator needs a trigger for each
            // Season value.
            animator.SetTrigger(season.ToString());
        }

        private void Update()
        {
            // Set every frame, so inspector changes apply at once; the values are global and reach
            // every shader reading these properties.
            Shader.SetGlobalFloat("Vector1_87b9c3ae33aa4f968c17d0c612b0fdac", windStrenght);
            Shader.SetGlobalFloat("Vector1_2e2efa18a9e54cb79cc40d7b7c53a687", windSpeed);
            Shader.SetGlobalVector("Vector2_8d9705dd84074860bb4470cf960d27cb", windDirection);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref animator);
        }
    }
}
