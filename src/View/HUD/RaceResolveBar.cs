using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// <summary>
    /// A race's resolve as a bar of its highest, with the change a player's act would bring
    /// </summary>
    public class RaceResolveBar : GameMB
    {
        [SerializeField] Image bar;
        [SerializeField] TMP_Text counter;

        RaceModel race;

        public void SetUp(RaceModel race) => this.race = race;

        void Update()
        {
            if (race == null)
                return;

            var resolve = ResolveService.GetRoundedResolveFor(race.Name) + ResolveService.GetResolvePreview(race.Name);
            bar.fillAmount = resolve / race.maxResolve;
            counter.text = resolve.ToString();
        }

        void EditorSetUp()
        {
            EnsureComponent(bar, out bar, "Bar");
            EnsureComponent(counter, out counter, "Counter");
        }
    }
}
