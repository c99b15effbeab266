/*
 * Shows one pose of a body part at a time. Poses are grouped by type into randomizers on the first
 * ShowPose call. Each randomizer draws its poses in shuffled rounds, so every pose of a type
 * appears once before any repeats. Types with no poses fall back to the Neutral group, and Gone
 * hides the part.
 */
using Rendania.Model.Narration;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Narration.UI
{
	public class BodyPart : WorldMB
	{
		[SerializeField] BodyPose[] poses;

		BodyPose current;
		Dictionary<PoseType, PosesRandomizer> randomizers;

		public void ShowPose(PoseType type)
		{
			if (randomizers == null)
				SetUpRandomizers();

			SetPose(GetPoseFor(type));
		}

		void SetPose(BodyPose bodyPose)
		{
			if (current != null)
				current.Deactivate();

			current = bodyPose;
			current?.Activate();
		}

		BodyPose GetPoseFor(PoseType type)
		{
			// Gone yields null, so SetPose deactivates the current pose and leaves none active.
			if (type == PoseType.Gone)
				return null;

			if (!randomizers.ContainsKey(type))
				return randomizers[PoseType.Neutral].GetNext();

			return randomizers[type].GetNext();
		}

		void SetUpRandomizers()
		{
			randomizers = new Dictionary<PoseType, PosesRandomizer>();

			foreach (var pose in poses)
			{
				if (!randomizers.ContainsKey(pose.type))
					randomizers[pose.type] = new PosesRandomizer();

				randomizers[pose.type].AddPose(pose);
			}
		}

		void EditorSetUp()
		{
			this.EnsureArray(poses, out poses);
		}

		public class PosesRandomizer
		{
			readonly List<BodyPose> poses = new List<BodyPose>();
			int[] indexes;
			int shown;

			public void AddPose(BodyPose pose)
			{
				poses.Add(pose);
			}

			public BodyPose GetNext()
			{
				if (poses.Count == 0)
					return null;

				if (WasNeverShuffled())
					PrepareIndexes();

				if (ShownEverything())
					ShuffleIndexes();

				return poses[indexes[shown++]];
			}

			/// <summary>
			/// Also true when poses were added after the last draw, so the index order is rebuilt
			/// to cover them.
			/// </summary>
			bool WasNeverShuffled() => indexes == null || indexes.Length != poses.Count;

			bool ShownEverything() => shown >= poses.Count;

			void PrepareIndexes()
			{
				indexes = Enumerable.Range(0, poses.Count).ToArray();
				indexes.Shuffle();
				shown = 0;
			}

			void ShuffleIndexes()
			{
				shown = 0;

				if (poses.Count < 2)
					return;

				// Keeps a pose from showing twice in a row across rounds: order [2,0,1] ends on 1;
				// if the reshuffle gives [1,2,0], first and last swap to [0,2,1].
				var last = indexes.Last();

				indexes.Shuffle();

				if (indexes.First() == last)
				{
					indexes[0] = indexes[indexes.Length - 1];
					indexes[indexes.Length - 1] = last;
				}
			}
		}
	}
}
