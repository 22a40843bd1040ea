// A stand-in for the ReportPrinting library, which no registry serves: only what
// ReportPrintingFramework and the demo call, printing header, body and footer sections.
using System.Drawing;
using System.Drawing.Printing;

namespace ReportPrinting
{
	public interface IReportMaker
	{
		void MakeDocument(ReportDocument report_document);
	}

	public abstract class ReportSection
	{
		/// <summary>
		/// Prints what fits in bounds from where the last page stopped; returns the height used.
		/// </summary>
		public abstract float Print(Graphics g, RectangleF bounds, out bool more);

		/// <summary>
		/// Starts over from the beginning.
		/// </summary>
		public abstract void Reset();
	}

	public class ReportDocument : PrintDocument
	{
		public ReportSection Body;
		public ReportSection PageHeader;
		public ReportSection PageFooter;
		public float PageHeaderMaxHeight;
		public float PageFooterMaxHeight;
		public bool ResetAfterPrint;
		public IReportMaker ReportMaker;

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			if(Body == null && ReportMaker != null)
				ReportMaker.MakeDocument(this);
			if(Body != null)
				Body.Reset();
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			RectangleF bounds = e.MarginBounds;
			bool more;
			if(PageHeader != null)
			{
				PageHeader.Reset();
				float height = PageHeader.Print(e.Graphics, new RectangleF(bounds.X, bounds.Y, bounds.Width, PageHeaderMaxHeight), out more);
				bounds.Y += height;
				bounds.Height -= height;
			}
			if(PageFooter != null)
			{
				PageFooter.Reset();
				bounds.Height -= PageFooterMaxHeight;
				PageFooter.Print(e.Graphics, new RectangleF(bounds.X, bounds.Bottom, bounds.Width, PageFooterMaxHeight), out more);
			}
			more = false;
			if(Body != null)
				Body.Print(e.Graphics, bounds, out more);
			e.HasMorePages = more;
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);
			if(ResetAfterPrint)
				Body = PageHeader = PageFooter = null;
		}
	}
}
