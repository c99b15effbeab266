using System;

namespace Rendania.Services.Monitors
{
    // A news source that is not a map object: clicking the news runs the given action
    public class RemoteBroadcaster : IBroadcaster
    {
        readonly Action onBroadcast;

        public RemoteBroadcaster( Action onBroadcast )
        {
            this.onBroadcast = onBroadcast;
        }

        public void Broadcast() => onBroadcast();
    }
}
