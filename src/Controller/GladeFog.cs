/*
 * Hides one glade's fog once the glade is discovered: it is placed over the glade's middle at set
 * up, then the discovered flag is checked every frame.
 */
using System.Linq;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Controller
{
    /// <summary>
    /// The fog over one glade, until the glade is discovered
    /// </summary>
    public class GladeFog : GameMB
    {
        GladeState glade;

        public void SetUp(GladeState glade)
        {
            this.glade = glade;
            // The fog stands at the mean of the glade's field coordinates, so fields at x 2 and 4
            // put it at x 3; the field's y becomes world z.
            transform.localPosition = new Vector3((float)glade.fields.Average(f => f.x), 0f, (float)glade.fields.Average(f => f.y));
            SetActive(!glade.discovered);
        }

        void Update()
        {
            // Before SetUp the glade is null and nothing is checked; nothing here shows the fog
            // again once it is hidden.
            if (glade != null && glade.discovered)
                SetActive(false);
        }
    }
}
