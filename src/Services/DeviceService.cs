/*
 * Reports whether the aspect ratio is below 16:9.5 (about 1.684); for example 16:10 (1.6) counts
 * as narrow and 16:9 (about 1.778) does not.
 */
using UnityEngine;

namespace Rendania.Services
{
    public class DeviceService : Service, IDeviceService
    {
        public bool IsNarrowScreen()
        {
            return ((float)Screen.width / Screen.height) < (16f / 9.5f);
        }
    }
}
