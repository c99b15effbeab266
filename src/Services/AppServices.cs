/*
 * Creates the app-level services in a fixed order, keeps them in one list that drives loading and
 * destruction, and exposes each through a typed property; ExperimentalLogsService is the only one
 * kept in the list with no property. CreateServices must run before Load, and code waiting for the
 * services registers through AddInitCallback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;

namespace Rendania.Services
{
    // Holder for app services, created and loaded by MainController before the meta services
    public class AppServices
    {
        readonly List<IService> allServices = new List<IService>();
        /// <summary>
        /// Callbacks waiting for Load, combined into one delegate and cleared after firing so each
        /// runs once.
        /// </summary>
        Action initCallback;

        public bool Loaded { get; private set; }

        public IBackableService BackableService { get; private set; }
        public IBlackboardService BlackboardService { get; private set; }
        public IClientPrefsService ClientPrefsService { get; private set; }
        public ICommandLineArgsService CommandLineArgsService { get; private set; }
        public ICorsairService CorsairService { get; private set; }
        public IDeviceService DeviceService { get; private set; }
        public IImageService ImageService { get; private set; }
        public IInputService InputService { get; private set; }
        public IPlatformService PlatformService { get; private set; }
        public IPopupsService PopupsService { get; private set; }
        public IProfilesService ProfilesService { get; private set; }
        public IRichTextService RichTextService { get; private set; }
        public IRXService RXService { get; private set; }
        public ISoundsManager SoundsManager { get; private set; }
        public ITextsService TextsService { get; private set; }
        public ITimeService TimeService { get; private set; }
        public IUIService UIService { get; private set; }

        /// <summary>
        /// Only creates and registers; until this runs every property is null, and nothing is
        /// loaded until Load. PlatformFactory picks the platform service from the build data.
        /// </summary>
        public void CreateServices( BuildData build )
        {
            ProfilesService = Add( new ProfilesService() );
            Add( new ExperimentalLogsService() );
            CommandLineArgsService = Add( new CommandLineArgsService() );
            RXService = Add( new RXService() );
            TimeService = Add( new TimeService() );
            BlackboardService = Add( new BlackboardService() );
            ClientPrefsService = Add( new ClientPrefsService() );
            PlatformService = Add( PlatformFactory.Create( build ) );
            TextsService = Add( new TextsService() );
            RichTextService = Add( new RichTextService() );
            DeviceService = Add( new DeviceService() );
            UIService = Add( new UIService() );
            InputService = Add( new InputService() );
            SoundsManager = Add( new SoundsManager() );
            BackableService = Add( new BackableService() );
            PopupsService = Add( new PopupsService() );
            ImageService = Add( new ImageService() );
            CorsairService = Add( new CorsairService() );
        }

        /// <summary>
        /// Records the service for loading and destruction and returns it with its own type, so one
        /// line both registers and assigns.
        /// </summary>
        T Add<T>( T service ) where T : IService
        {
            allServices.Add( service );
            return service;
        }

        public async UniTask Load()
        {
            // Hands every registered service to ServicesLoader and waits for it to finish before
            // marking the holder loaded.
            await new ServicesLoader( allServices ).Load();
            Log.Info( "[Loading] App Services loading completed!" );
            Loaded = true;
            // Loaded is already true here, so a callback that adds another makes that one run at
            // once instead of joining this call.
            initCallback?.Invoke();
            initCallback = null;
        }

        /// <summary>
        /// Callbacks added after loading run at once.
        /// </summary>
        public void AddInitCallback( Action callback )
        {
            if ( Loaded ) callback();
            else initCallback += callback;
        }

        /// <summary>
        /// Calls OnDestroy on each service in creation order; Loaded is left as it is.
        /// </summary>
        public void Destroy() => allServices.ForEach( s => s.OnDestroy() );
    }
}
