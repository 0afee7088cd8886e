// Stand-in for m1, the product's licence module (an outside assembly that can't be had here).
// M1 answers the licence type of a product; no licence exists here, so the answer is always the
// unlicensed type 0, never one of the licensed types 2 or 3.
namespace m1
{
	public class M1
	{
		public M1(string product, int a, int b)
		{
		}

		public int V()
		{
			return 0;
		}
	}
}
