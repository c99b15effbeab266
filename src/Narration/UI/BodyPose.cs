/*
 * A pose object tagged with the pose type BodyPart groups it under.
 */
using Rendania.Model.Narration;

namespace Rendania.Narration.UI
{
	public class BodyPose : WorldMB
	{
		public PoseType type;
	}
}
