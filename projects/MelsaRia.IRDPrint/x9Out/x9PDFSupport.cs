/*
 * Support types for PDF output: a paper selection that pairs AMP, PCL and GDI paper codes with a
 * width and height, and a font name with a flag for whether it has been downloaded.
 */
namespace MelsaRia.IRDPrint.x9Out
{
	/// <summary>
	/// Paper selection support class
	/// </summary>
	internal class PAPER_SELECTION
	{
		public ampPAPER AMP { get; set; }
		public pclPAPER PCL { get; set; }
		public gdiPAPER GDI { get; set; }
		public float W { get; set; }
		public float H { get; set; }

		/// <summary>
		/// Defaults to GDI letter paper, with no AMP or PCL paper and zero size.
		/// </summary>
		public PAPER_SELECTION()
		{
			AMP = ampPAPER.NONE;
			GDI = gdiPAPER.LETTER;
			PCL = pclPAPER.NONE;
			W = 0.0f;
			H = 0.0f;
		}

		/// <summary>
		/// Copies every field of r, so the two selections can then change independently.
		/// </summary>
		public PAPER_SELECTION(PAPER_SELECTION r)
		{
			AMP = r.AMP;
			PCL = r.PCL;
			GDI = r.GDI;
			W = r.W;
			H = r.H;
		}

		public void Dump(string desc)
		{
			x9Trace.WriteLine(desc);
			x9Trace.WriteLine("{");
			x9Trace.WriteLine("  amp: " + AMP);
			x9Trace.WriteLine("  gdi: " + GDI);
			x9Trace.WriteLine("  pcl: " + PCL);
			x9Trace.WriteLine("  w: " + W);
			x9Trace.WriteLine("  h: " + H);
			x9Trace.WriteLine("}");
		}
	}

	/// <summary>
	/// Various support classes
	/// </summary>
	internal class FONT
	{
		public string Name { get; set; }
		public bool Downloaded { get; set; }

		public FONT(string name)
		{
			Name = name;
			Downloaded = false;
		}
	}
}
