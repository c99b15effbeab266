/*
 * Asset with save-support settings: world and game codes, a next-update timestamp, default
 * rewards, and refunds keyed by capital upgrade name. UpdateRefunds syncs those refunds with the
 * editor settings' upgrades through GetRefundFor, and SetRegularUpdate rolls the game code and the
 * schedule forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Meta;
using Rendania.Services;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Configs {

	[Serializable]
	public class CapitalUpgradeRefund{
		
		public string capitalUpgrade;
		public MetaCurrencyRef[] refund;

		public void SetRefund( MetaCurrencyRef[] price ) {
			// Builds a new array, so later writes to the price array's slots don't change the
			// refund.
			refund = price.Select( mc => mc ).ToArray();
		}

		public CapitalUpgradeRefund( CapitalUpgradeModel upgrade ) {
			capitalUpgrade = upgrade.Name;
			SetRefund( upgrade.price );
		}
	}
	

	[CreateAssetMenu( menuName = "Rendania/Configs/SavesSupport" )]
	public class SavesSupportConfig : SO {

		public string SupportUrl;
		
		public string currentWorldCode;
		public string currentGameCode;
		public long nextUpdateTimestamp;
		public bool grantModifierReward = true;
		
		public MetaCurrencyRef[] defaultGameRewards;


		/// <summary>
		/// Adds the stored milliseconds to TimeService.epoch and formats the result with the
		/// current culture.
		/// </summary>
		public string NextUpdateDate => TimeService.epoch.AddMilliseconds( nextUpdateTimestamp ).ToString( "ddd dd MMM yyy HH':'mm" );
		public List<CapitalUpgradeRefund> upgradesRefunds;

		void UpdateRefunds() {
			foreach ( CapitalUpgradeModel capitalUpgrade in Settings.LoadEditorSettings(false).capitalUpgrades ) {
				// Matches on name: existing entries get their refund overwritten, unknown upgrades
				// are appended, and entries for upgrades no longer listed stay.
				CapitalUpgradeRefund refund = GetRefundFor( capitalUpgrade.Name );

				if ( refund != null ) {
					refund.SetRefund( capitalUpgrade.price );
				}
				else {
					upgradesRefunds.Add( new CapitalUpgradeRefund( capitalUpgrade ) );
				}
			}
			
			SetAsDirty();
		}

		public CapitalUpgradeRefund GetRefundFor(string capitalUpgrade) {
			return upgradesRefunds.Find( ur => ur.capitalUpgrade == capitalUpgrade );
		}

		public void SetRegularUpdate() {
			DateTime today = DateTime.Now;
			
			currentGameCode = $"G_{today.Day}_{today.Month}_{today.Year}";

			// Advances from the previous timestamp, not from now, by 1,209,600,000 ms, so two
			// calls move it 28 days.
			nextUpdateTimestamp += (long) TimeSpan.FromDays( 14 ).TotalMilliseconds;
			
			SetAsDirty();
		}

		void AddDay() {
			nextUpdateTimestamp += (long) TimeSpan.FromDays( 1 ).TotalMilliseconds;
		}
		
		void RemoveDay() {
			nextUpdateTimestamp -= (long) TimeSpan.FromDays( 1 ).TotalMilliseconds;
		}
	}

}
