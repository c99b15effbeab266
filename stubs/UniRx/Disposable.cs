// Stand-in for UniRx's Disposable: a disposable that runs an action once, when it is disposed.
using System;

namespace UniRx
{
    public static class Disposable
    {
        public static IDisposable Create( Action dispose ) => new ActionDisposable( dispose );
    }
}
