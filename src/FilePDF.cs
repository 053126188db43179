/*
 * Defines content items that draw onto a PDF page, plus the drag item that edits a path's points
 * in the viewer. Create picks a content class from a type string, and each item paints itself
 * through FillContent. Changing an image or path points asks the shared controller to rebuild the
 * document, and the drag item then refreshes its handles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPdfViewer;
using DevExpress.Pdf;
using DevExpress.Drawing;

namespace DevExpress.Docs.Demos {
	public class PageImageContent : PageContentData {
		DXImage fImage;
		public DXImage Image {
			get { return fImage; }
			set {
				fImage = value;
				// Rebuilding here makes the page show the new picture at once.
				Controller.UpdateDocument();
			}
		}

		public PageImageContent(PdfDocumentPosition position, PageContentController controller)
			: base(position, controller) {
		}

		public override void FillContent(PdfGraphics graphics, PdfRectangle pageCropBox) {
			if (Image == null) {
				// With no image, a red "No Image" label is centred in the inner rectangle instead,
				// and the method returns without drawing.
				using (Font font = new Font("Microsoft Sans Serif", 12))
				using (SolidBrush brush = new SolidBrush(Color.Red))
				graphics.DrawString("No Image", font, brush,
					new RectangleF(Rectangle.Left, pageCropBox.Height - Rectangle.Top, Rectangle.InnerRectangle.Width, Rectangle.InnerRectangle.Height), new PdfStringFormat() {
						Alignment = PdfStringAlignment.Center,
						LineAlignment = PdfStringAlignment.Center
					});
				return;
			}
			// PDF page y rises from the bottom, so the top edge is flipped against the crop box; a
			// box 792 high with Top 700 gives y 92.
			graphics.DrawImage(Image, new RectangleF(Rectangle.Left, pageCropBox.Height - Rectangle.Top, Rectangle.InnerRectangle.Width, Rectangle.InnerRectangle.Height));
		}
	}

	public abstract class PageContentData : PdfContentData {
		/// <summary>
		/// Returns null when position is null or the type string matches none of the four names.
		/// </summary>
		public static PageContentData Create(string contentType, PdfDocumentPosition position, PageContentController controller) {
			if (position != null)
				switch (contentType) {
					case "text":
						return new PageTextContent(position, controller);
					case "image":
						return new PageImageContent(position, controller);
					case "shape":
						return new PageShapeContent(position, controller);
					case "path":
						return new PagePathContent(position, controller);
				}
			return null;
		}

		public abstract void FillContent(PdfGraphics graphics, PdfRectangle pageCropBox);
		public virtual PdfPageDragItem CreateDragItem(PdfViewer pdfViewer) {
			return new PdfPageDragItem(pdfViewer, this, Controller);
		}
		public PageContentData(PdfDocumentPosition position, PageContentController controller)
			: base(position, controller) { }
	}
	public class PdfPathDragItem : PdfPageDragItem {
		PagePathContent PathItem { get { return (PagePathContent)Item;  } }
		public PdfPathDragItem(PdfViewer viewer, PagePathContent item, IDocumentController controller) : base(viewer, item, controller) { }
		public override void Update() {
			DragPoints = DragPoint.CreateDragPoints(PathItem.Points);
			Viewer.Invalidate();
		}
		/// <summary>
		/// A click on a handle removes that point, but only while more than two remain; a click
		/// elsewhere appends a point. If handles overlap, the last match wins.
		/// </summary>
		public override void Click(PointF clientPoint) {
			DragPoint selectedDragPoint = null;
			PdfDocumentPosition position = Viewer.GetDocumentPosition(clientPoint, true);
			foreach(DragPoint dragPoint in DragPoints)
				if(dragPoint.Contains(position.Point))
					selectedDragPoint = dragPoint;
			if(selectedDragPoint == null) {
				PathItem.Points.Add(position.Point);
				UpdateDocument();
			}
			else {
				if(PathItem.Points.Count > 2) {
					PathItem.Points.RemoveAt(selectedDragPoint.Index);
					UpdateDocument();
				}
			}
		}
		/// <summary>
		/// The rectangle is recomputed from the points before the controller rebuilds, then the
		/// handles are rebuilt.
		/// </summary>
		void UpdateDocument() {
			PathItem.UpdateRectangle();
			Controller.UpdateDocument();
			Update();
		}
		/// <summary>
		/// Moves only while the cursor stays on the item's page, and skips the full document
		/// rebuild.
		/// </summary>
		public override void ContinueDrag(PointF clientPoint) {
			if(IsDragging) {
				PdfDocumentPosition position = Viewer.GetDocumentPosition(clientPoint, true);
				if(position.PageNumber == Item.PageNumber) {
					PathItem.Points[DragIndex] = position.Point;
					PathItem.UpdateRectangle();
					Update();
				}
			}
		}
		/// <summary>
		/// Fewer than two points draw nothing.
		/// </summary>
		public override void DrawSelectedItem(Graphics g) {
			var points = PathItem.Points;
			for(int i = 1; i < points.Count; i++) {
				PointF startPoint = Viewer.GetClientPoint(new PdfDocumentPosition(PathItem.PageNumber, points[i - 1]));
				PointF endPoint = Viewer.GetClientPoint(new PdfDocumentPosition(PathItem.PageNumber, points[i]));
				g.DrawLine(PageContentController.highlight, new Point((int)startPoint.X, (int)startPoint.Y), new Point((int)endPoint.X, (int)endPoint.Y));
			}
		}
	}
}
