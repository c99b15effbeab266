/*
 * Walks the given list in order and loads each service after first loading, depth first, those of
 * its dependencies that are also in the list.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    // Loads services one by one, each after the services of its list that it depends on
    public class ServicesLoader
    {
        readonly List<IService> services;
        /// <summary>
        /// A service is marked when it starts loading, not when it finishes, so a dependency cycle
        /// stops instead of recursing forever; in a cycle A to B to A started from A, B loads
        /// before A.
        /// </summary>
        readonly HashSet<IService> started = new HashSet<IService>();

        public ServicesLoader( List<IService> services ) => this.services = services;

        public async UniTask Load()
        {
            foreach ( var service in services )
                await Load( service );
        }

        async UniTask Load( IService service )
        {
            if ( !started.Add( service ) ) return;

            foreach ( var dependency in service.GetDependencies() )
                if ( services.Contains( dependency ) )
                    await Load( dependency );

            Log.Info( $"[Loading] {service.GetType().Name}" );
            await service.Load();
        }
    }
}
