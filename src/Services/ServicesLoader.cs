using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    // Loads services one by one, each after the services it depends on
    public class ServicesLoader
    {
        readonly List<IService> services;
        readonly HashSet<IService> loaded = new HashSet<IService>();

        public ServicesLoader( List<IService> services ) => this.services = services;

        public async UniTask Load()
        {
            foreach ( var service in services )
                await Load( service, new List<IService>() );
        }

        async UniTask Load( IService service, List<IService> chain )
        {
            if ( loaded.Contains( service ) ) return;
            if ( chain.Contains( service ) )
                throw new InvalidOperationException( $"[Loading] Circular dependency: {string.Join( " -> ", chain.Append( service ).Select( NameOf ) )}" );

            chain.Add( service );
            foreach ( var dependency in service.GetDependencies() )
            {
                if ( dependency == null )
                    throw new InvalidOperationException( $"[Loading] {NameOf( service )} depends on a service that was not created" );
                if ( services.Contains( dependency ) )
                    await Load( dependency, chain );
                else if ( !dependency.Loaded )
                    throw new InvalidOperationException( $"[Loading] {NameOf( service )} depends on {NameOf( dependency )}, which is not loaded" );
            }
            chain.Remove( service );

            Log.Info( $"[Loading] {NameOf( service )}" );
            await service.Load();
            loaded.Add( service );
        }

        static string NameOf( IService service ) => service.GetType().Name;
    }
}
