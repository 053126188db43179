/*
 * Drives the form-field editing module through its private fields and handlers by reflection, then
 * checks what it shows and what it saves. Focus stands in for the viewer's focus event. After it,
 * the two property grids hold facades of the focused field and of its widget. Edits reach the
 * document only once the value-changed handler rebuilds it. Saving goes through the save button,
 * with DialogDriver answering the file dialog, and the saved file is read back with PdfPig and
 * PDFsharp.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Docs.Demos;
using DevExpress.Pdf;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using UglyToad.PdfPig.AcroForms.Fields;
using Xunit;

namespace Tests {
    public class PdfFormFieldTests {
        /// <summary>
        /// Reads a private instance field of the module by reflection; a wrong name makes GetField
        /// return null and the read fail, and a wrong type makes the cast throw.
        /// </summary>
        static T Get<T>(object module, string field) => (T)module.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(module);
        /// <summary>
        /// Invokes a private instance method by name; an exception thrown inside it arrives wrapped
        /// in TargetInvocationException.
        /// </summary>
        static void Call(object module, string method, params object[] args) =>
            module.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(module, args);
        /// <summary>
        /// Calls the module's focus handler as the viewer would, with a null sender and the field's
        /// full name.
        /// </summary>
        static void Focus(object module, string name) =>
            Call(module, "PdfViewer_FormFieldGotFocus", null, new PdfFormFieldFocusEventArgs(name));
        /// <summary>
        /// A fresh GUID name for each call, so no two tests write the same output file.
        /// </summary>
        static string TempPdf() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

        [Fact]
        public void FocusedFieldShowsInTheGridsAndEditsAreRebuiltAndSaved() {
            string path = TempPdf();
            using (var module = new PdfFormFieldEditing()) {
                PropertyGridControl fieldGrid = Get<PropertyGridControl>(module, "formFieldPropertyGridControl");
                PropertyGridControl widgetGrid = Get<PropertyGridControl>(module, "widgetPropertyGridControl");
                // Each name is focused in turn; the field grid must then show that field, and the
                // widget grid one of its widgets.
                foreach (string name in new[] { "Name", "Subscribe", "Membership", "Country", "Colour", "Submit" }) {
                    Focus(module, name);
                    Assert.Equal(name, ((PdfFormFieldFacade)fieldGrid.SelectedObject).FullName);
                    Assert.IsAssignableFrom<PdfWidgetFacade>(widgetGrid.SelectedObject);
                    Assert.True(fieldGrid.GetRowByFieldName("Flags").Properties.ReadOnly);
                    Assert.False(fieldGrid.GetRowByFieldName("Widgets").Visible);
                    BaseRow items = fieldGrid.GetRowByFieldName("Items");
                    // The Items row must exist exactly when the field is Country or Colour; the
                    // null-conditional on the next line lets the hidden check pass where it is
                    // absent.
                    Assert.Equal(name == "Country" || name == "Colour", items != null);
                    Assert.False(items?.Visible ?? false);
                }
                // The Value row of a radio group, combo box or list box drops down the field's choices.
                foreach (string name in new[] { "Membership", "Country", "Colour" }) {
                    Focus(module, name);
                    // The Value row is reached as a sibling of whichever row is selected, through
                    // their shared parent; its converter's standard values must include the value
                    // already set.
                    GridItem value = fieldGrid.SelectedGridItem.Parent.GridItems["Value"];
                    Assert.Contains(value.Value, value.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)value).Cast<object>());
                }
                Focus(module, "Name");
                var field = (PdfTextFormFieldFacade)fieldGrid.SelectedObject;
                var widget = (PdfWidgetFacade)widgetGrid.SelectedObject;
                // Setting the facade alone is not enough; the value-changed handler must run for
                // the field grid before the change is in the document.
                field.Value = "Jane Doe";
                Call(module, "PropertyGridControlValueChanged", fieldGrid, null);
                // The rebuild replaced the document; the shown facades still reach it.
                widget.BorderColor = new PdfRGBColor(1, 0, 0);
                // Left, bottom, right, top: 260 units wide and 40 high, which the saved appearance
                // box must match.
                widget.Rectangle = new PdfRectangle(240, 690, 500, 730);
                Call(module, "PropertyGridControlValueChanged", widgetGrid, null);
                // Typed into the row as text; 30, 60 and 200 divided by 255 round to the 0.118
                // 0.235 0.784 checked in the saved file.
                ModuleAccess.Type(widgetGrid, "FontColor", "30; 60; 200");
                // An unrounded size, so the check below shows it is written exactly as typed.
                ModuleAccess.Type(widgetGrid, "FontSize", "12.3456");
                // DialogDriver gives path to the save dialog that the handler opens.
                DialogDriver.Run(() => Call(module, "saveAsBtn_Click", null, EventArgs.Empty), path);
            }
            using (var document = UglyToad.PdfPig.PdfDocument.Open(path)) {
                Assert.True(document.TryGetForm(out var form));
                var name = (AcroTextField)form.Fields.Single(f => f.Information.PartialName == "Name");
                Assert.Equal("Jane Doe", name.Value);
                // The widget's bounds as PdfPig reads them must equal the rectangle set above,
                // edge by edge.
                Assert.Equal(new[] { 240.0, 690, 500, 730 }, new[] { name.Bounds.Value.Left, name.Bounds.Value.Bottom, name.Bounds.Value.Right, name.Bounds.Value.Top });
            }
            var sharp = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
            // The annotation carrying /T "Name" is the Name field's widget, stored in the same
            // dictionary as the field.
            var saved = sharp.Pages[0].Annotations.Elements.Select((_, i) => sharp.Pages[0].Annotations.Elements.GetDictionary(i)).Single(d => d.Elements.GetString("/T") == "Name");
            var appearance = saved.Elements.GetDictionary("/AP").Elements.GetDictionary("/N");
            // The normal appearance box starts at the origin: 500 − 240 = 260 wide and 730 − 690 =
            // 40 high.
            Assert.Equal(new[] { 0.0, 0, 260, 40 }, Enumerable.Range(0, 4).Select(appearance.Elements.GetArray("/BBox").Elements.GetReal));
            string content = System.Text.Encoding.ASCII.GetString(appearance.Stream.UnfilteredValue);
            // RG sets the stroking colour, so the red border is drawn; rg sets the fill colour
            // used for the text.
            Assert.Contains("1 0 0 RG", content);
            Assert.Contains("0.118 0.235 0.784 rg", content);
            // /DA holds the font resource, the exact size typed and the text colour, in that
            // order.
            Assert.Equal("/Helv 12.3456 Tf 0.118 0.235 0.784 rg", saved.Elements.GetString("/DA"));
        }

        [Fact]
        public void ButtonImageRowSetsTheIconAndAnUncheckedRadioGroupShowsNoWidget() {
            string path = TempPdf();
            using (var module = new PdfFormFieldEditing()) {
                PropertyGridControl widgetGrid = Get<PropertyGridControl>(module, "widgetPropertyGridControl");
                Focus(module, "Delivery");
                // Focusing Delivery leaves the widget grid with no object at all.
                Assert.Null(widgetGrid.SelectedObject);
                Focus(module, "Submit");
                var options = ((PdfButtonWidgetFacade)widgetGrid.SelectedObject).IconOptions;
                // The grid's descriptor event is raised by hand on the icon options; the Image row
                // is then looked up in the collection the handler leaves in e.
                var e = new CustomPropertyDescriptorsEventArgs(options, TypeDescriptor.GetProperties(options));
                Call(module, "WidgetPropertyGridControl_CustomPropertyDescriptors", widgetGrid, e);
                PropertyDescriptor image = e.Properties["Image"];
                // The button's current icon is 48 pixels wide, so this read reaches the document's
                // image.
                Assert.Equal(48, ((Image)image.GetValue(options)).Width);
                image.SetValue(options, new Bitmap(30, 20));
                // The value-changed handler puts the new 30×20 icon into the document before it is
                // saved.
                Call(module, "PropertyGridControlValueChanged", widgetGrid, null);
                DialogDriver.Run(() => Call(module, "saveAsBtn_Click", null, EventArgs.Empty), path);
            }
            using (var module = new PdfFormFieldEditing()) {
                // A second module opens the saved file, so the icon is checked as read back from
                // disk.
                DialogDriver.Run(() => Call(module, "openBtn_Click", null, EventArgs.Empty), path);
                Image icon = ((PdfButtonFormFieldFacade)Get<PdfViewer>(module, "pdfViewer").GetDocumentFacade().AcroForm.GetFormField("Submit")).Image;
                Assert.Equal(new Size(30, 20), icon.Size);
            }
        }

        [Fact]
        public void ClicksInTheViewerFocusToggleAndLeaveFields() {
            // A set size gives the viewer room to lay out its pages, so page points map to client
            // points.
            using (var module = new PdfFormFieldEditing { Size = new Size(900, 700) }) {
                PdfViewer viewer = Get<PdfViewer>(module, "pdfViewer");
                PropertyGridControl fieldGrid = Get<PropertyGridControl>(module, "formFieldPropertyGridControl");
                // OnMouseDown is protected on Control, so it is reached by reflection; it runs the
                // viewer's own click handling.
                MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                void Click(double x, double y) {
                    // Maps a point on page 1 to client pixels; the int casts truncate it to whole
                    // pixels.
                    PointF point = viewer.GetClientPoint(new PdfDocumentPosition(1, new PdfPoint(x, y)));
                    mouseDown.Invoke(viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)point.X, (int)point.Y, 0) });
                }
                Click(248, 664);
                var check = Assert.IsType<PdfCheckBoxFormFieldFacade>(fieldGrid.SelectedObject);
                Assert.False(check.IsChecked);
                Click(300, 465);
                Assert.Equal("Red", ((PdfListBoxFormFieldFacade)fieldGrid.SelectedObject).Value);
                // The first click on this option selects Post; a second click on the same option
                // clears the group to null.
                Click(248, 564);
                Assert.Equal("Post", ((PdfRadioGroupFormFieldFacade)fieldGrid.SelectedObject).Value);
                Click(248, 564);
                Assert.Null(((PdfRadioGroupFormFieldFacade)fieldGrid.SelectedObject).Value);
                // A point with no field under it clears the field grid.
                Click(100, 100);
                Assert.Null(fieldGrid.SelectedObject);
            }
        }

        [Fact]
        public void ConvertersAndTheUnboundRow() {
            // Runs the module class's static constructor first, so whatever it sets up is in place
            // before TypeDescriptor is asked below.
            RuntimeHelpers.RunClassConstructor(typeof(PdfFormFieldEditing).TypeHandle);
            // The converter is found for the nullable type only; the plain enum keeps another
            // converter.
            var style = Assert.IsType<PdfAcroFormButtonStyleConverter>(TypeDescriptor.GetConverter(typeof(PdfAcroFormButtonStyle?)));
            Assert.IsNotType<PdfAcroFormButtonStyleConverter>(TypeDescriptor.GetConverter(typeof(PdfAcroFormButtonStyle)));
            // (None) stands for null both ways, and parsing ignores case: "star" gives Star.
            Assert.Null(style.ConvertFrom("(None)"));
            Assert.Equal(PdfAcroFormButtonStyle.Star, style.ConvertFrom("star"));
            Assert.Equal("(None)", style.ConvertToString(null));
            // Standard values list null first, then the values Enum.GetValues returns, in that
            // order.
            Assert.Equal(new object[] { null }.Concat(Enum.GetValues(typeof(PdfAcroFormButtonStyle)).Cast<object>()), style.GetStandardValues().Cast<object>());

            using (var viewer = new PdfViewer()) {
                viewer.LoadDocument(DemoUtils.GetRelativePath("FormDemo.pdf"));
                var button = (PdfButtonFormFieldFacade)viewer.GetDocumentFacade().AcroForm.GetFormField("Submit");
                var options = ((PdfButtonWidgetFacade)button.Widgets[0]).IconOptions;
                TypeConverter icon = TypeDescriptor.GetConverter(options);
                Assert.IsType<PdfButtonWidgetIconOptionsTypeConverter>(icon);
                Assert.True(icon.GetPropertiesSupported());
                // The icon options display as their two settings, joined by a comma.
                Assert.Equal("Always, Proportional", icon.ConvertToString(options));

                // The owner is the button, while the component passed to SetValue and GetValue is
                // the icon options; the image set is still read back.
                var row = new UnboundRowPropertyDescriptor("Image", typeof(Image), button);
                Assert.Equal(typeof(Image), row.PropertyType);
                row.SetValue(options, new Bitmap(8, 6));
                Assert.Equal(new Size(8, 6), ((Image)row.GetValue(options)).Size);
                // Without an owner the row gives null and is read-only.
                var empty = new UnboundRowPropertyDescriptor("Image", typeof(Image), null);
                Assert.Null(empty.GetValue(options));
                Assert.True(empty.IsReadOnly);
            }
        }
    }
}
