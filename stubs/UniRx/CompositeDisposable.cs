// Stand-in for UniRx's CompositeDisposable: disposes everything added to it at once; what is added after that
// is disposed at once.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public void Add( IDisposable item )
        {
            if ( disposed )
                item.Dispose();
            else
                items.Add( item );
        }

        public void Dispose()
        {
            if ( disposed ) return;
            disposed = true;
            foreach ( var item in items )
                item.Dispose();
            items.Clear();
        }
    }
}
