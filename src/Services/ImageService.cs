/*
 * Loads sprites from URLs and keeps each one in an in-memory cache, so a URL is fetched at most
 * once after it succeeds. A request for a URL that is already downloading does not start a second
 * fetch; it polls until the first ends, then reads the cache. A failed load is logged and becomes
 * null for the first caller and every waiter.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;

namespace Rendania.Services
{
    public class ImageService : Service, IImageService
    {
        /// <summary>
        /// Keyed by the exact URL string; entries are never removed.
        /// </summary>
        readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();
        /// <summary>
        /// Holds URLs whose download is running, so later callers wait instead of fetching again.
        /// </summary>
        readonly HashSet<string> inProgress = new HashSet<string>();

        public async UniTask<Sprite> GetImage(string url)
        {
            if (DebugModes.Assertions)
                Assert.IsFalse(string.IsNullOrWhiteSpace(url));

            try
            {
                return await GetSprite(url);
            }
            catch (System.Exception ex)
            {
                Debug.LogError($"Failed to load image from {url}");
                Debug.LogException(ex);
                return null;
            }
        }

        async UniTask<Sprite> GetSprite(string url)
        {
            // The checks run in order: cache, then in-progress, then a new fetch. They and
            // MarkAsInProgress run before the first await, so two calls on the same thread cannot
            // both start a fetch.
            if (IsCachedInRuntime(url))
                return GetFromRuntimeCache(url);

            if (IsInProgress(url))
                return await GetFromCacheWhenReady(url);

            return await GetFromWeb(url);
        }

        async UniTask<Sprite> GetFromWeb(string url)
        {
            MarkAsInProgress(url);

            try
            {
                string urlCopy = url;
                Sprite sprite = await GetTextureFromWeb(url);
                // A failed download throws before it is cached; the in-progress mark is still
                // cleared, so waiters stop and later requests for that URL try again.
                AddToRuntimeCache(urlCopy, sprite);
            }
            finally
            {
                MarkAsFinished(url);
            }
            return GetFromRuntimeCache(url);
        }

        async UniTask<Sprite> GetTextureFromWeb(string url)
        {
            using UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
            // An unsuccessful request makes this await throw, so nothing is cached for the URL.
            await request.SendWebRequest().ToUniTask();

            return CreateSprite((request.downloadHandler as DownloadHandlerTexture).texture);
        }

        async UniTask<Sprite> GetFromCacheWhenReady(string url)
        {
            // Polls every Update until the sprite is cached or the download has ended.
            await UniTask.WaitUntil(() => IsCachedInRuntime(url) || !IsInProgress(url), PlayerLoopTiming.Update, Controller.GetToken());
            // After a failed download the key is missing and this lookup throws, which GetImage
            // turns into null.
            return GetFromRuntimeCache(url);
        }

        Sprite CreateSprite(Texture2D texture)
        {
            // Covers the whole texture with a centred pivot at 100 pixels per unit; a 200×100
            // texture gives a sprite of 2×1 units.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f), 100);
        }

        bool IsCachedInRuntime(string url)
        {
            return cache.ContainsKey(url);
        }

        void AddToRuntimeCache(string url, Sprite sprite)
        {
            cache[url] = sprite;
        }

        Sprite GetFromRuntimeCache(string url)
        {
            return cache[url];
        }

        bool IsInProgress(string url)
        {
            return inProgress.Contains(url);
        }

        void MarkAsInProgress(string url)
        {
            inProgress.Add(url);
        }

        void MarkAsFinished(string url)
        {
            inProgress.Remove(url);
        }
    }
}
