/*
 * Start hands AnalyticsService.ForceFlush to CallWhenMetaControllerReady, so the flush waits on
 * that readiness callback.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using Rendania.Services;

namespace Rendania.Services
{
    public class AnalyticsFlusher : MB
    {
        void Start() => CallWhenMetaControllerReady( AnalyticsService.ForceFlush );
    }
}
