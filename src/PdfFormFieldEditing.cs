/*
 * Loads a PDF form into a viewer and edits the focused form field in two property grids beside it,
 * one for the field and one for one of its widgets. Viewer focus and value-change events look up
 * the field by name through the AcroForm facade and fill both grids, while losing focus clears
 * them. Any cell edit in either grid calls RebuildAppearance on the remembered field so the page
 * redraws with the new values. The static constructor registers type converters before any grid
 * shows those types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Pdf;
using DevExpress.Utils.Layout;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.Docs.Demos {
	public class PdfFormFieldEditing : DevExpress.DXperience.Demos.TutorialControlBase {
		static readonly string demoDocumentPath;

		/// <summary>
		/// Set only when SetPropertyGridObject finds a widget to show, and cleared on focus loss;
		/// both the cell-edit handler and the added Image row read it.
		/// </summary>
		PdfFormFieldFacade selectedFormField;
		IContainer components;
		PdfViewer pdfViewer;
		AccordionContentContainer accordionContentContainer1;
		AccordionControlElement accordionControlElement2;
		PropertyGridControl formFieldPropertyGridControl;
		PropertyGridControl widgetPropertyGridControl;
		RepositoryItemPdfRGBColorPickEdit repositoryItemColorPickEdit1;
		SidePanel sidePanel;
		SimpleButton saveAsBtn;
		SimpleButton openBtn;
		TablePanel sidePanelLayout;
		GroupControl widgetPropertiesGroupControl;
		GroupControl formFieldPropertiesGroupControl;

		/// <summary>
		/// TypeDescriptor.AddAttributes applies process-wide, so property grids pick up these
		/// converters for rectangles, colors, icon options and nullable button styles.
		/// </summary>
		static PdfFormFieldEditing() {
			demoDocumentPath = DemoUtils.GetRelativePath("FormDemo.pdf");
			TypeDescriptor.AddAttributes(typeof(PdfRectangle), new TypeConverterAttribute(typeof(PdfRectangleTypeConverter)));
			TypeDescriptor.AddAttributes(typeof(PdfRGBColor), new TypeConverterAttribute(typeof(PdfRGBColorConverter)));
			TypeDescriptor.AddAttributes(typeof(PdfButtonWidgetIconOptions), new TypeConverterAttribute(typeof(PdfButtonWidgetIconOptionsTypeConverter)));
			TypeDescriptor.AddAttributes(typeof(PdfAcroFormButtonStyle?), new TypeConverterAttribute(typeof(PdfAcroFormButtonStyleConverter)));
		}

		public override bool NoGap { get { return true; } }

		/// <summary>
		/// Read afresh from the viewer on each use, so it follows whichever document is currently
		/// loaded.
		/// </summary>
		PdfAcroFormFacade AcroForm { get { return pdfViewer.GetDocumentFacade().AcroForm; } }

		public PdfFormFieldEditing() {
			InitializeComponent();

			pdfViewer.LoadDocument(demoDocumentPath);
			pdfViewer.FormFieldGotFocus += new PdfFormFieldFocusEventHandler(PdfViewer_FormFieldGotFocus);
			pdfViewer.FormFieldLostFocus += new PdfFormFieldFocusEventHandler(PdfViewer_FormFieldLostFocus);
			pdfViewer.FormFieldValueChanged += new PdfFormFieldValueChangedEventHandler(PdfViewer_FormFieldValueChanged);
			pdfViewer.HighlightFormFields = true;

			formFieldPropertyGridControl.DataSourceChanged += new EventHandler(FormFieldPropertyGridControl_DataSourceChanged);
			formFieldPropertyGridControl.CellValueChanged += PropertyGridControlValueChanged;
			widgetPropertyGridControl.CellValueChanged += PropertyGridControlValueChanged;
			widgetPropertyGridControl.CustomPropertyDescriptors += WidgetPropertyGridControl_CustomPropertyDescriptors;
		}

		/// <summary>
		/// For button icon options only, the descriptor list is copied, an extra "Image" row bound
		/// to the selected field is appended, and the result replaces the grid's set; for any other
		/// field the cast passes null.
		/// </summary>
		private void WidgetPropertyGridControl_CustomPropertyDescriptors(object sender, CustomPropertyDescriptorsEventArgs e) {
			if (e.Source is PdfButtonWidgetIconOptions) {
				ArrayList propertiesArray = new ArrayList(e.Properties);
				propertiesArray.Add(new UnboundRowPropertyDescriptor("Image", typeof(Image), selectedFormField as PdfButtonFormFieldFacade));
				PropertyDescriptor[] propertiesArr = new PropertyDescriptor[propertiesArray.Count];
				propertiesArray.ToArray().CopyTo(propertiesArr, 0);
				e.Properties = new PropertyDescriptorCollection(propertiesArr);
			}
		}

		void PdfViewer_FormFieldValueChanged(object sender, PdfFormFieldValueChangedEventArgs args) {
			SetPropertyGridObject(args.FieldName);
		}

		/// <summary>
		/// Runs after each rebinding: Flags becomes read-only, and rows that lead to the widgets,
		/// parent field, form or items are hidden whenever the field type has them.
		/// </summary>
		private void FormFieldPropertyGridControl_DataSourceChanged(object sender, EventArgs e) {
			BaseRow rowByProperty = formFieldPropertyGridControl.GetRowByFieldName("Flags");
			if (rowByProperty != null) {
				rowByProperty.Properties.ReadOnly = true;
			}
			foreach (string rowName in new string[] { "Widgets", "Field", "AcroForm", "Items" }) {
				BaseRow row = formFieldPropertyGridControl.GetRowByFieldName(rowName);
				if (row != null) {
					row.Visible = false;
				}
			}
		}

		void PdfViewer_FormFieldLostFocus(object sender, PdfFormFieldFocusEventArgs e) {
			formFieldPropertyGridControl.SelectedObject = null;
			widgetPropertyGridControl.SelectedObject = null;
			selectedFormField = null;
		}

		void PdfViewer_FormFieldGotFocus(object sender, PdfFormFieldFocusEventArgs e) {
			SetPropertyGridObject(e.FieldName);
		}

		void SetPropertyGridObject(string fieldName) {
			PdfFormFieldFacade pdfFormFieldFacade = AcroForm.GetFormField(fieldName);
			// Clearing before assigning makes the grid rebind even when it already shows this
			// field.
			formFieldPropertyGridControl.SelectedObject = null;
			formFieldPropertyGridControl.SelectedObject = pdfFormFieldFacade;
			widgetPropertyGridControl.SelectedObject = null;
			// Picks the first widget that is not a radio button, or the first checked radio
			// button. With radio widgets A, B, C where only B is checked, B is shown. If none is
			// checked, the widget grid stays empty and selectedFormField keeps its previous value.
			IEnumerator<PdfWidgetFacade> enumerator = pdfFormFieldFacade.GetEnumerator();
			while (enumerator.MoveNext()) {
				if (!(enumerator.Current is PdfRadioButtonWidgetFacade) || ((PdfRadioButtonWidgetFacade)enumerator.Current).IsChecked) {
					widgetPropertyGridControl.SelectedObject = enumerator.Current;
					selectedFormField = pdfFormFieldFacade;
					return;
				}
			}
		}

		/// <summary>
		/// Edited values are not drawn on the page until the field's appearance is rebuilt, and a
		/// null field skips this.
		/// </summary>
		void PropertyGridControlValueChanged(object sender, CellValueChangedEventArgs e) {
			if (selectedFormField != null) {
				selectedFormField.RebuildAppearance();
			}
		}

		void UnsubscribeFromEvents() {
			if (formFieldPropertyGridControl != null) {
				formFieldPropertyGridControl.CellValueChanged -= PropertyGridControlValueChanged;
				formFieldPropertyGridControl.DataSourceChanged -= new EventHandler(FormFieldPropertyGridControl_DataSourceChanged);
			}
			if (widgetPropertyGridControl != null) {
				widgetPropertyGridControl.CellValueChanged -= PropertyGridControlValueChanged;
			}
		}
	#region Form Actions
		void openBtn_Click(object sender, EventArgs e) {
			pdfViewer.LoadDocument();
			pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;
		}
		void saveAsBtn_Click(object sender, EventArgs e) {
			pdfViewer.SaveDocument();
		}
	#endregion

		/// <summary>
		/// Handlers are removed and the document closed before child components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				UnsubscribeFromEvents();
				if (pdfViewer != null) {
					pdfViewer.CloseDocument();
				}
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The side panel docked at the right holds a table with two fixed 26-pixel button rows and
		/// two equal relative rows for the field and widget grids. PdfRGBColor values in the widget
		/// grid use the color pick editor, and layout stays suspended until every control is
		/// configured.
		/// </summary>
		void InitializeComponent() {
			components = new Container();
			widgetPropertyGridControl = new PropertyGridControl();
			formFieldPropertyGridControl = new PropertyGridControl();
			pdfViewer = new PdfViewer();
			accordionContentContainer1 = new AccordionContentContainer();
			accordionControlElement2 = new AccordionControlElement();
			sidePanel = new SidePanel();
			sidePanelLayout = new TablePanel();
			openBtn = new SimpleButton();
			saveAsBtn = new SimpleButton();
			repositoryItemColorPickEdit1 = new RepositoryItemPdfRGBColorPickEdit();
			formFieldPropertiesGroupControl = new GroupControl();
			widgetPropertiesGroupControl = new GroupControl();
			((ISupportInitialize)widgetPropertyGridControl).BeginInit();
			((ISupportInitialize)formFieldPropertyGridControl).BeginInit();
			sidePanel.SuspendLayout();
			((ISupportInitialize)sidePanelLayout).BeginInit();
			sidePanelLayout.SuspendLayout();
			((ISupportInitialize)repositoryItemColorPickEdit1).BeginInit();
			((ISupportInitialize)formFieldPropertiesGroupControl).BeginInit();
			formFieldPropertiesGroupControl.SuspendLayout();
			((ISupportInitialize)widgetPropertiesGroupControl).BeginInit();
			widgetPropertiesGroupControl.SuspendLayout();
			SuspendLayout();

			widgetPropertyGridControl.BorderStyle = BorderStyles.NoBorder;
			widgetPropertyGridControl.Cursor = Cursors.Default;
			widgetPropertyGridControl.DefaultEditors.AddRange(new DefaultEditor[] { new DefaultEditor(typeof(PdfRGBColor), repositoryItemColorPickEdit1) });
			widgetPropertyGridControl.Dock = DockStyle.Fill;
			widgetPropertyGridControl.Location = new Point(2, 23);
			widgetPropertyGridControl.Name = "widgetPropertyGridControl";
			widgetPropertyGridControl.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
			widgetPropertyGridControl.OptionsView.ShowRootCategories = false;
			widgetPropertyGridControl.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemColorPickEdit1 });
			widgetPropertyGridControl.Size = new Size(311, 208);
			widgetPropertyGridControl.TabIndex = 5;

			formFieldPropertyGridControl.BorderStyle = BorderStyles.NoBorder;
			formFieldPropertyGridControl.Cursor = Cursors.Default;
			formFieldPropertyGridControl.Dock = DockStyle.Fill;
			formFieldPropertyGridControl.Location = new Point(2, 23);
			formFieldPropertyGridControl.Name = "formFieldPropertyGridControl";
			formFieldPropertyGridControl.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
			formFieldPropertyGridControl.OptionsView.ShowRootCategories = false;
			formFieldPropertyGridControl.Size = new Size(311, 209);
			formFieldPropertyGridControl.TabIndex = 2;

			pdfViewer.AllowDrop = true;
			pdfViewer.Dock = DockStyle.Fill;
			pdfViewer.Location = new Point(0, 0);
			pdfViewer.Name = "pdfViewer";
			pdfViewer.NavigationPanePageVisibility = PdfNavigationPanePageVisibility.None;
			pdfViewer.Size = new Size(391, 564);
			pdfViewer.TabIndex = 0;
			pdfViewer.ZoomMode = PdfZoomMode.FitToVisible;

			accordionContentContainer1.Appearance.BackColor = SystemColors.Control;
			accordionContentContainer1.Appearance.Options.UseBackColor = true;
			accordionContentContainer1.Name = "accordionContentContainer1";
			accordionContentContainer1.Size = new Size(216, 76);
			accordionContentContainer1.TabIndex = 1;

			accordionControlElement2.ContentContainer = accordionContentContainer1;
			accordionControlElement2.Name = "accordionControlElement2";
			accordionControlElement2.Style = ElementStyle.Item;
			accordionControlElement2.Text = "Element2";

			sidePanel.Controls.Add(sidePanelLayout);
			sidePanel.Dock = DockStyle.Right;
			sidePanel.Location = new Point(391, 0);
			sidePanel.MinimumSize = new Size(200, 0);
			sidePanel.Name = "sidePanel";
			sidePanel.Size = new Size(346, 564);
			sidePanel.TabIndex = 6;
			sidePanel.Text = "sidePanel1";

			sidePanelLayout.AutoSize = true;
			sidePanelLayout.Columns.AddRange(new TablePanelColumn[] { new TablePanelColumn(TablePanelEntityStyle.Relative, 5F) });
			sidePanelLayout.Controls.Add(openBtn);
			sidePanelLayout.Controls.Add(saveAsBtn);
			sidePanelLayout.Controls.Add(widgetPropertiesGroupControl);
			sidePanelLayout.Controls.Add(formFieldPropertiesGroupControl);
			sidePanelLayout.Dock = DockStyle.Fill;
			sidePanelLayout.Location = new Point(1, 0);
			sidePanelLayout.Name = "sidePanelLayout";
			sidePanelLayout.Padding = new System.Windows.Forms.Padding(12);
			sidePanelLayout.Rows.AddRange(new TablePanelRow[] {
				new TablePanelRow(TablePanelEntityStyle.Absolute, 26F),
				new TablePanelRow(TablePanelEntityStyle.Absolute, 26F),
				new TablePanelRow(TablePanelEntityStyle.Relative, 50F),
				new TablePanelRow(TablePanelEntityStyle.Relative, 50F)
			});
			sidePanelLayout.Size = new Size(345, 564);
			sidePanelLayout.TabIndex = 10;

			sidePanelLayout.SetColumn(openBtn, 0);
			openBtn.Dock = DockStyle.Fill;
			openBtn.Location = new Point(15, 15);
			openBtn.Name = "openBtn";
			sidePanelLayout.SetRow(openBtn, 0);
			openBtn.Size = new Size(315, 23);
			openBtn.TabIndex = 8;
			openBtn.Text = "Load Document...";
			openBtn.Click += new EventHandler(openBtn_Click);

			sidePanelLayout.SetColumn(saveAsBtn, 0);
			saveAsBtn.Dock = DockStyle.Fill;
			saveAsBtn.Location = new Point(15, 44);
			saveAsBtn.Name = "saveAsBtn";
			sidePanelLayout.SetRow(saveAsBtn, 1);
			saveAsBtn.Size = new Size(315, 26);
			saveAsBtn.TabIndex = 9;
			saveAsBtn.Text = "Save As...";
			saveAsBtn.Click += new EventHandler(saveAsBtn_Click);

			repositoryItemColorPickEdit1.AutoHeight = false;
			repositoryItemColorPickEdit1.AutomaticColor = Color.Black;
			repositoryItemColorPickEdit1.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			repositoryItemColorPickEdit1.Name = "repositoryItemColorPickEdit1";

			sidePanelLayout.SetColumn(formFieldPropertiesGroupControl, 0);
			formFieldPropertiesGroupControl.Controls.Add(formFieldPropertyGridControl);
			formFieldPropertiesGroupControl.Dock = DockStyle.Fill;
			formFieldPropertiesGroupControl.Location = new Point(15, 76);
			formFieldPropertiesGroupControl.Name = "formFieldPropertiesGroupControl";
			sidePanelLayout.SetRow(formFieldPropertiesGroupControl, 2);
			formFieldPropertiesGroupControl.Size = new Size(315, 234);
			formFieldPropertiesGroupControl.TabIndex = 7;
			formFieldPropertiesGroupControl.Text = "Form Field Properties";

			sidePanelLayout.SetColumn(widgetPropertiesGroupControl, 0);
			widgetPropertiesGroupControl.Controls.Add(widgetPropertyGridControl);
			widgetPropertiesGroupControl.Dock = DockStyle.Fill;
			widgetPropertiesGroupControl.Location = new Point(15, 316);
			widgetPropertiesGroupControl.Name = "widgetPropertiesGroupControl";
			sidePanelLayout.SetRow(widgetPropertiesGroupControl, 3);
			widgetPropertiesGroupControl.Size = new Size(315, 233);
			widgetPropertiesGroupControl.TabIndex = 7;
			widgetPropertiesGroupControl.Text = "Widget Properties";

			Appearance.Options.UseFont = true;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pdfViewer);
			Controls.Add(sidePanel);
			Margin = new System.Windows.Forms.Padding(0);
			Name = "PdfFormFieldEditing";
			Size = new Size(737, 564);

			((ISupportInitialize)widgetPropertyGridControl).EndInit();
			((ISupportInitialize)formFieldPropertyGridControl).EndInit();
			sidePanel.ResumeLayout(false);
			sidePanel.PerformLayout();
			((ISupportInitialize)sidePanelLayout).EndInit();
			sidePanelLayout.ResumeLayout(false);
			((ISupportInitialize)repositoryItemColorPickEdit1).EndInit();
			((ISupportInitialize)formFieldPropertiesGroupControl).EndInit();
			formFieldPropertiesGroupControl.ResumeLayout(false);
			((ISupportInitialize)widgetPropertiesGroupControl).EndInit();
			widgetPropertiesGroupControl.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
