/*
 * Plays the order started and order completed sound effects each time the orders service reports
 * those events, for as long as this object lives.
 */
using Rendania.Model.Orders;
using UniRx;
using UnityEngine;

namespace Rendania.Orders.Controllers
{
	public class OrdersController : GameMB
	{
		void Start()
		{
			GameMB.OrdersService.OnOrderStarted.Subscribe(_ => PlayOrderStartedSound()).AddTo(this);
			GameMB.OrdersService.OnOrderCompleted.Subscribe(_ => PlayCompletedSound()).AddTo(this);
		}

		void PlayCompletedSound()
		{
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.OrderCompleted);
		}

		void PlayOrderStartedSound()
		{
			MB.SoundsManager.PlaySoundEffect(MB.Sounds.OrderStarted);
		}
	}
}
