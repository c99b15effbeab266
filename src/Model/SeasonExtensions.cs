/*
 * Steps a Season forward or back, wrapping within integer values 0 to 2.
 */
namespace Rendania.Model
{
	public static class SeasonExtensions
	{
		public static Season GetNext(this Season s) => (Season)((int)(s+1) % 3);

		public static Season GetPrev(this Season s) => (Season)Mod((int)s-1, 3);

		/// <summary>
		/// Unlike plain %, never negative: Mod(-1, 3) gives 2.
		/// </summary>
		static int Mod(int x, int m) => (x % m + m) % m;
	}
}
