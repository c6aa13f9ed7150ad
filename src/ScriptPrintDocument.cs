using System;

using System.Drawing;
using System.Drawing.Printing;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	/// <summary>
	/// Special Script Print Document class to handle printing document headers (footers actually).
	/// </summary>
	public class ScriptPrintDocument
	{
		#region Class Fields

		private PrintDocument m_pdWrap;
		private Font m_fontHeader;

		private Int32 m_nCurPage;

		private String m_strDocumentName = String.Empty;
		private String m_strCompanyName = String.Empty;

		private Int32 m_nHeaderHeight = 25;
		private Int32 m_nHeaderMargin = 10;

		private String m_strDateTime = String.Empty;
		private String m_strUserName = String.Empty;
		#endregion

		#region Constructors

		/// <summary>
		/// Wraps the document so this class can more easily manage the header.
		/// </summary>
		public ScriptPrintDocument(PrintDocument pdWrap)
		{
			this.m_pdWrap = pdWrap;

			// The handlers are attached for the life of the wrapped document, so every print job
			// through it gets the header and footer.
			m_pdWrap.BeginPrint += new PrintEventHandler(m_pdWrap_BeginPrint);
			m_pdWrap.QueryPageSettings += new QueryPageSettingsEventHandler(m_pdWrap_QueryPageSettings);
			m_pdWrap.PrintPage += new PrintPageEventHandler(m_pdWrap_PrintPage);
			m_pdWrap.EndPrint += new PrintEventHandler(m_pdWrap_EndPrint);
			m_pdWrap.Disposed += new EventHandler(m_pdWrap_Disposed);
		}
		#endregion

		#region Class Properties

		/// <summary>
		/// Name of the document.
		/// </summary>
		public String DocumentName
		{
			get
			{
				return m_strDocumentName;
			}
			set
			{
				m_strDocumentName = value;
			}
		}

		/// <summary>
		/// Name of the company.
		/// </summary>
		public String CompanyName
		{
			get
			{
				return m_strCompanyName;
			}
			set
			{
				m_strCompanyName = value;
			}
		}
		#endregion

		#region PrintDocument Events

		/// <summary>
		/// Executed when the pront job has begun.
		/// </summary>
		private void m_pdWrap_BeginPrint(Object sender, PrintEventArgs e)
		{
			// The page counter restarts for each job, so a document printed a second time numbers
			// from 1 again.
			m_nCurPage = 1;

			m_strDateTime = DateTime.Now.ToLongDateString();
			m_strUserName = Environment.UserName;
			// The header font is created once per job and released in EndPrint, so EndPrint must
			// follow a BeginPrint.
			m_fontHeader = new Font("Arial", 10f, FontStyle.Bold);
		}

		/// <summary>
		/// Executed when queried for page settings. Gets inflated to have a place for the script editor to draw the header.
		/// </summary>
		private void m_pdWrap_QueryPageSettings(Object sender, QueryPageSettingsEventArgs e)
		{
			// Make the bounds on the page smaller for our top and bottom header/footer.
			e.PageSettings.Bounds.Inflate(0, (m_nHeaderHeight + m_nHeaderMargin) * -1);
		}

		/// <summary>
		/// Executed when a page is requested to be printed.
		/// </summary>
		private void m_pdWrap_PrintPage(Object sender, PrintPageEventArgs e)
		{
			Single flTopUsed = 0f, flBottomUsed = 0f;

			// The page header is drawn on every page. The document header is drawn on the first
			// page only.
			flTopUsed +=  PrintPageHeader(e);
			
			if (m_nCurPage == 1)
			{
				flTopUsed += PrintDocumentHeader(e, flTopUsed);
			}

			PrintPageFooter(e);

			// The counter advances after the footer is drawn, so the footer shows the number of
			// the page being printed.
			m_nCurPage++;
		}

		/// <summary>
		/// Executed when the print document is completed.
		/// </summary>
		private void m_pdWrap_EndPrint(Object sender, PrintEventArgs e)
		{
			m_nCurPage = 0;

			// The font created in BeginPrint is released here, and PrintPage must not run again
			// until the next BeginPrint.
			m_fontHeader.Dispose();
			m_fontHeader = null;
		}

		/// <summary>
		/// Runs when the control object is disposed of.
		/// </summary>
		private void m_pdWrap_Disposed(Object sender, EventArgs e)
		{

		}
		#endregion

		#region Class Methods

		/// <summary>
		/// Prints out the 3D header on each page.
		/// </summary>
		/// <returns>Returns the pixel height of the header block, including margins.</returns>
		private Single PrintPageHeader(PrintPageEventArgs ev)
		{
			RectangleF rcHeader; // Draw area.
			StringFormat sfFormat;  // String alignment settings.

			rcHeader = new RectangleF();
			sfFormat = new StringFormat(StringFormatFlags.NoClip);

			// Size of the beveled rectangle. It will expand all the way to the margins, 
			// meaning the print document will not overlap with the header. The document 
			// got reduced in size due to the QueryPageSettings event.
			rcHeader.X = ev.MarginBounds.Left - m_nHeaderMargin;
			// The band sits just above the margin area. With Top = 100, Y = 100 - 25 - 10 = 65,
			// leaving a 10-unit gap above the text.
			rcHeader.Y = ev.MarginBounds.Top - m_nHeaderHeight - m_nHeaderMargin;
			rcHeader.Height = m_nHeaderHeight;
			// The band overhangs each side by the margin. With Left = 100 and Width = 650, X = 90
			// and Width = 670.
			rcHeader.Width = ev.MarginBounds.Width + (m_nHeaderMargin * 2);

			DrawBeveledRect(ev.Graphics, rcHeader, 2, true);

			// Text is inset inside the bevel. A 670 x 25 band becomes a 662 x 21 text area.
			rcHeader.Inflate(-4, -2);

			sfFormat.Alignment = StringAlignment.Near;
			sfFormat.LineAlignment = StringAlignment.Center;

			// Draw the name of the script.
			DrawText(ev.Graphics, m_strDocumentName, rcHeader, sfFormat);

			// Draw the name of the user.
			sfFormat.Alignment = StringAlignment.Far;
			sfFormat.LineAlignment = StringAlignment.Center;
			DrawText(ev.Graphics, m_strUserName, rcHeader, sfFormat);

			return (m_nHeaderHeight - m_nHeaderMargin);
		}

		/// <summary>
		/// Prints information on the header of the document.
		/// </summary>
		private Single PrintDocumentHeader(PrintPageEventArgs ev, Single flTopUsed)
		{
			return 0f;
		}

		/// <summary>
		/// Prints information on the footer of the document.
		/// </summary>
		private Single PrintDocumentFooter(PrintPageEventArgs ev, Single flBottomUsed)
		{
			return 0f;
		}

		/// <summary>
		/// Prints out the 3D footer on each page.
		/// </summary>
		/// <returns>Returns the pixel height of the footer block, including margins.</returns>
		private Single PrintPageFooter(PrintPageEventArgs ev)
		{
			RectangleF rcFooter; // Draw area.
			StringFormat sfFormat;  // String alignment settings.
			String strPage; // Page string.

			rcFooter = new RectangleF();
			sfFormat = new StringFormat(StringFormatFlags.NoClip);

			// Size of the beveled rectangle. It will expand all the way to the margins, 
			// meaning the print document will not overlap with the footer. The document 
			// got reduced in size due to the QueryPageSettings event.
			rcFooter.X = ev.MarginBounds.Left - m_nHeaderMargin;
			// The footer starts 10 units below the margin area, mirroring the header's gap.
			rcFooter.Y = ev.MarginBounds.Bottom + m_nHeaderMargin;
			rcFooter.Height = m_nHeaderHeight;
			rcFooter.Width = ev.MarginBounds.Width + (m_nHeaderMargin * 2);

			DrawBeveledRect(ev.Graphics, rcFooter, 2, true);

			rcFooter.Inflate(-4, -2);

			// A three-part footer. The page number is centred, with the date on the left and the
			// company on the right, all in one rectangle.
			strPage = String.Format("Page - {0}", m_nCurPage);

			// Draw the page number.
			sfFormat.Alignment = StringAlignment.Center;
			sfFormat.LineAlignment = StringAlignment.Center;
			DrawText(ev.Graphics, strPage, rcFooter, sfFormat);

			// Draw the print date.
			sfFormat.Alignment = StringAlignment.Near;
			sfFormat.LineAlignment = StringAlignment.Center;
			DrawText(ev.Graphics, m_strDateTime, rcFooter, sfFormat);

			// Draw the name of the company.
			sfFormat.Alignment = StringAlignment.Far;
			sfFormat.LineAlignment = StringAlignment.Center;
			DrawText(ev.Graphics, m_strCompanyName, rcFooter, sfFormat);

			return (m_nHeaderHeight - m_nHeaderMargin);
		}

		/// <summary>
		/// Draws header text in the rectangle, given in hundredths of an inch. For a printer the text
		/// is drawn in points, because Mono's printer places text in points whatever the page unit; a
		/// preview's page honours the unit.
		/// </summary>
		private void DrawText(Graphics grDraw, String strText, RectangleF rcText, StringFormat sfFormat)
		{
			GraphicsUnit guUnit = grDraw.PageUnit;
			Single flScale = 1f;

			if (!m_pdWrap.PrintController.IsPreview)
			{
				grDraw.PageUnit = GraphicsUnit.Point;
				flScale = 0.72f;
			}
			grDraw.DrawString(strText, m_fontHeader, Brushes.Black, new RectangleF(rcText.X * flScale, rcText.Y * flScale, rcText.Width * flScale, rcText.Height * flScale), sfFormat);
			grDraw.PageUnit = guUnit;
		}

		/// <summary>
		/// Draws a 3D beveled rectangle according to the specified bevel width.
		/// </summary>
		/// <param name="grDraw">Drawing graphics context.</param>
		/// <param name="rcBeveled">Bounds of the bevel.</param>
		/// <param name="nBevel">Bevel width.</param>
		/// <param name="bOutline">If the bevel will be outlined.</param>
		public void DrawBeveledRect(Graphics grDraw, RectangleF rcBeveled, Int32 nBevel, Boolean bOutline)
		{
			// Points to be reused throughout the function.
			PointF[] pfPoints = { new Point(), new Point(), new Point(), new Point(), new Point(), new Point()};
			// PointF and RectangleF values are initialised here through implicit conversions from
			// the integer Point and Rectangle types.
			RectangleF rcBase = new Rectangle(); // Rectangle to be used for the base of the bevel.

			#region Draw the Top Left of the Bevel
			// Point of the bevelled rectangle.
			pfPoints[0].X = rcBeveled.Left;
			// The first polygon traces the outer top-left edges and then the inner ones, giving
			// the lighter upper and left bevel.
			pfPoints[0].Y = rcBeveled.Bottom;

			// Top Left of the bevelled rectangle.
			pfPoints[1].X = rcBeveled.Left;
			pfPoints[1].Y = rcBeveled.Top;

			// Top right of the bevelled rectangle.
			pfPoints[2].X = rcBeveled.Right;
			pfPoints[2].Y = rcBeveled.Top;

			// Top Right of real rectangle.
			pfPoints[3].X = rcBeveled.Right - nBevel;
			// The inner corners are pulled in by nBevel on both axes. With nBevel = 2, the inner
			// top-right is (Right - 2, Top + 2).
			pfPoints[3].Y = rcBeveled.Top + nBevel;

			// Top Left of real rectangle.
			pfPoints[4].X = rcBeveled.Left + nBevel;
			pfPoints[4].Y = rcBeveled.Top + nBevel;

			// Bottom Left of real rectangle.
			pfPoints[5].X = rcBeveled.Left + nBevel;
			pfPoints[5].Y = rcBeveled.Bottom - nBevel;

			// Fill the polygon which should be the top left bevel.
			using (SolidBrush sbFill = new SolidBrush(Color.FromArgb(223, 223, 223)))
				grDraw.FillPolygon(sbFill, pfPoints);
			#endregion

			#region Draw the Bottom Right of the Bevel

			// Top Right of the bevelled rectangle.
			pfPoints[0].X = rcBeveled.Right;
			pfPoints[0].Y = rcBeveled.Top;

			// Bottom Right of the bevelled rectangle.
			pfPoints[1].X = rcBeveled.Right;
			pfPoints[1].Y = rcBeveled.Bottom;

			// Bottom Left of the bevelled rectangle.
			pfPoints[2].X = rcBeveled.Left;
			pfPoints[2].Y = rcBeveled.Bottom;

			// Bottom Left of real rectangle.
			pfPoints[3].X = rcBeveled.Left + nBevel;
			pfPoints[3].Y = rcBeveled.Bottom - nBevel;

			// Bottom Right of real rectangle.
			pfPoints[4].X = rcBeveled.Right - nBevel;
			pfPoints[4].Y = rcBeveled.Bottom - nBevel;

			// Top Right of real rectangle.
			pfPoints[5].X = rcBeveled.Right - nBevel;
			pfPoints[5].Y = rcBeveled.Top + nBevel;

			// Fill the polygon which should be the bottom right bevel.
			using (SolidBrush sbFill = new SolidBrush(Color.FromArgb(159, 159, 159)))
				grDraw.FillPolygon(sbFill, pfPoints);

			#endregion

			#region Draw the Base of the Bevel
			rcBase.X = rcBeveled.Left + nBevel;
			rcBase.Y = rcBeveled.Top + nBevel;
			// The base fills the space between the bevels. A 670 x 25 band with nBevel = 2 gives a
			// 666 x 21 base.
			rcBase.Width = rcBeveled.Width - (2 * nBevel);
			rcBase.Height = rcBeveled.Height - (2 * nBevel);

			// Fill the rectangle which should be the base.
			using (SolidBrush sbFill = new SolidBrush(Color.FromArgb(191, 191, 191)))
				grDraw.FillRectangle(sbFill, rcBase);
			#endregion

			// The outline is drawn last so it stays on top of all three fills.
			if (bOutline)
				grDraw.DrawRectangle(Pens.Black, rcBeveled.X, rcBeveled.Y, rcBeveled.Width, rcBeveled.Height);
		}
		#endregion
	}
}
