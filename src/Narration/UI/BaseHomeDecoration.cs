/*
 * Base for home decorations that each set their own visibility in SetUp, sharing one unlock check
 * against meta perks.
 */
using Rendania.View.Popups;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;

namespace Rendania.Narration.UI
{
	public abstract class BaseHomeDecoration : WorldMB
	{
		public abstract void SetUp();

		protected bool IsUnlocked(CapitalHomeDecorationModel model) => MB.MetaPerksService.IsHomeDecorationUnlocked(model);
	}
}
