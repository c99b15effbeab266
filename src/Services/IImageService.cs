using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.Services
{
    public interface IImageService : IService
    {
        UniTask<Sprite> GetImage( string url );
    }
}
