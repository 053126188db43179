using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;

namespace DevExpress.Docs.Demos {
    public interface IDocumentController {
        /// <summary>Writes the content into the document and shows it.</summary>
        void UpdateDocument();
    }

    /// <summary>
    /// Keeps the content items, in the order they are drawn, over a source document. Each update
    /// writes them into a copy of the source (the editing file) and reloads the viewer from it, so
    /// the source itself never takes the items.
    /// </summary>
    public class PageContentController : IDocumentController, IDisposable {
        public static readonly Pen highlight = new Pen(SystemColors.Highlight, 2);
        static readonly Pen frame = new Pen(Color.Gray) { DashStyle = DashStyle.Dot };
        /// <summary>Client pixels around an item that still hit it, so thin lines can be picked.</summary>
        const int HitMargin = 3;
        readonly PdfViewer viewer;
        readonly string documentPath;
        readonly string editingPath;
        readonly List<PageContentData> items = new List<PageContentData>();
        bool shown;

        public PageContentController(PdfViewer viewer, string documentPath, string editingPath) {
            this.viewer = viewer;
            this.documentPath = documentPath;
            this.editingPath = editingPath;
        }

        public void UpdateDocument() {
            using (PdfDocumentProcessor processor = new PdfDocumentProcessor()) {
                processor.LoadDocument(documentPath);
                IList<PdfPage> pages = processor.Document.Pages;
                foreach (PageContentData item in items) {
                    PdfPage page = pages[item.PageNumber - 1];
                    using (PdfGraphics graphics = processor.CreateGraphics()) {
                        item.FillContent(graphics, page.CropBox);
                        graphics.AddToPageForeground(page);
                    }
                }
                processor.SaveDocument(editingPath);
            }
            // A reload keeps the view where it was; a new controller's document opens at its top.
            float horizontal = viewer.HorizontalScrollPosition, vertical = viewer.VerticalScrollPosition;
            viewer.LoadDocument(editingPath);
            if (shown) {
                viewer.HorizontalScrollPosition = horizontal;
                viewer.VerticalScrollPosition = vertical;
            }
            shown = true;
        }

        public void AddContent(PageContentData item) {
            items.Add(item);
            UpdateDocument();
        }

        public void RemoveContent(PageContentData item) {
            items.Remove(item);
            UpdateDocument();
        }

        /// <summary>Takes out every item added, leaving the document as it was opened.</summary>
        public void RemoveAllContent() {
            items.Clear();
            UpdateDocument();
        }

        /// <summary>The topmost item at the client point, or null.</summary>
        public PageContentData GetContentFromPoint(Point point) => ItemsAt(point).FirstOrDefault();

        /// <summary>The item under the current one at the point, from the bottom one back to the top; the topmost when current is not there.</summary>
        public PageContentData GetNextContentFromPoint(Point point, PageContentData current) {
            List<PageContentData> hits = ItemsAt(point).ToList();
            int index = current == null ? -1 : hits.IndexOf(current);
            return hits.Count == 0 ? null : hits[(index + 1) % hits.Count];
        }

        public bool HasContentAtPoint(Point point, PageContentData item) => item != null && ItemsAt(point).Contains(item);

        /// <summary>Items whose rectangle holds the point, topmost first.</summary>
        IEnumerable<PageContentData> ItemsAt(Point point) {
            for (int i = items.Count - 1; i >= 0; i--) {
                Rectangle bounds = items[i].GetClientRectangle(viewer);
                bounds.Inflate(HitMargin, HitMargin);
                if (bounds.Contains(point))
                    yield return items[i];
            }
        }

        /// <summary>Frames every item, so empty ones can be found too.</summary>
        public void Draw(Graphics g) {
            foreach (PageContentData item in items)
                g.DrawRectangle(frame, item.GetClientRectangle(viewer));
        }

        public void DrawSelectedItem(Graphics g, Rectangle bounds) {
            g.DrawRectangle(highlight, bounds);
        }

        public void BringToFront(PageContentData item) => MoveTo(item, items.Count - 1);
        public void SendToBack(PageContentData item) => MoveTo(item, 0);
        public void BringForward(PageContentData item) => MoveTo(item, Math.Min(items.IndexOf(item) + 1, items.Count - 1));
        public void SendBackward(PageContentData item) => MoveTo(item, Math.Max(items.IndexOf(item) - 1, 0));

        void MoveTo(PageContentData item, int index) {
            items.Remove(item);
            items.Insert(index, item);
            UpdateDocument();
        }

        /// <summary>Appends a page to the source document.</summary>
        public void AddNewPage(PdfRectangle paperSize) {
            using (PdfDocumentProcessor processor = new PdfDocumentProcessor()) {
                processor.LoadDocument(documentPath);
                processor.AddNewPage(paperSize);
                processor.SaveDocument(documentPath);
            }
            UpdateDocument();
        }

        /// <summary>Deletes the source copy the controller was given.</summary>
        public void Dispose() {
            foreach (PageContentData item in items)
                item.Dispose();
            File.Delete(documentPath);
        }
    }
}
