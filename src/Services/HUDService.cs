using System.Collections.Generic;
using Rendania.View.UI;

namespace Rendania.Services
{
    public interface IHUDService : IService
    {
        void RequestSpace( HUDPart part, IHUDView view );
        void ReleaseSpace( HUDPart part, IHUDView view );
    }

    // Gives each part of the HUD to one view at a time: the view that holds a part is hidden when another asks for it
    public class HUDService : GameService, IHUDService
    {
        readonly Dictionary<HUDPart, IHUDView> holders = new Dictionary<HUDPart, IHUDView>();

        public void RequestSpace( HUDPart part, IHUDView view )
        {
            if ( holders.TryGetValue( part, out var holder ) && holder != view )
                holder.Hide();

            holders[ part ] = view;
        }

        public void ReleaseSpace( HUDPart part, IHUDView view )
        {
            if ( holders.TryGetValue( part, out var holder ) && holder == view )
                holders.Remove( part );
        }
    }
}
