/*
 * Status values that the license helpers compare native results against.
 */
namespace MelsaRia.Licensing
{
	public static partial class AmpLM
	{
		public const int Fail = 0;
		public const int Success = 1;
	}

}
