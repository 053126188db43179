using System;

namespace DevExpress.Docs.Demos {
	partial class PdfClearPageContent {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer();
			this.optionsGroup = new DevExpress.XtraEditors.GroupControl();
			this.optionsPanel = new DevExpress.Utils.Layout.TablePanel();
			this.checkGraphicsOpt = new DevExpress.XtraEditors.CheckEdit();
			this.checkTextOpt = new DevExpress.XtraEditors.CheckEdit();
			this.checkImagesOpt = new DevExpress.XtraEditors.CheckEdit();
			this.checkAnnotationsOpt = new DevExpress.XtraEditors.CheckEdit();
			this.clearContentBtn = new DevExpress.XtraEditors.SimpleButton();
			this.saveAsBtn = new DevExpress.XtraEditors.SimpleButton();
			this.openBtn = new DevExpress.XtraEditors.SimpleButton();
			this.sidePanel = new DevExpress.XtraEditors.SidePanel();
			this.sidePanelLayout = new DevExpress.Utils.Layout.TablePanel();
			this.viewerPanel = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.optionsGroup)).BeginInit();
			this.optionsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.optionsPanel)).BeginInit();
			this.optionsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkGraphicsOpt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkTextOpt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkImagesOpt.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAnnotationsOpt.Properties)).BeginInit();
			this.sidePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sidePanelLayout)).BeginInit();
			this.sidePanelLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewerPanel)).BeginInit();
			this.viewerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pdfViewer
			// 
			this.pdfViewer.DetachStreamAfterLoadComplete = true;
			this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pdfViewer.Location = new System.Drawing.Point(0, 0);
			this.pdfViewer.Name = "pdfViewer";
			this.pdfViewer.NavigationPaneInitialVisibility = DevExpress.XtraPdfViewer.PdfNavigationPaneVisibility.Hidden;
			this.pdfViewer.ReadOnly = true;
			this.pdfViewer.Size = new System.Drawing.Size(518, 564);
			this.pdfViewer.TabIndex = 5;
			this.pdfViewer.TabStop = false;
			this.pdfViewer.ZoomMode = DevExpress.XtraPdfViewer.PdfZoomMode.FitToVisible;
			// 
			// optionsGroup
			// 
			this.optionsGroup.AutoSize = true;
			this.sidePanelLayout.SetColumn(this.optionsGroup, 0);
			this.optionsGroup.Controls.Add(this.optionsPanel);
			this.optionsGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsGroup.GroupStyle = DevExpress.Utils.GroupStyle.Card;
			this.optionsGroup.Location = new System.Drawing.Point(15, 44);
			this.optionsGroup.Name = "optionsGroup";
			this.sidePanelLayout.SetRow(this.optionsGroup, 1);
			this.optionsGroup.Size = new System.Drawing.Size(188, 139);
			this.optionsGroup.TabIndex = 7;
			this.optionsGroup.Text = "Options";
			// 
			// optionsPanel
			// 
			this.optionsPanel.AutoSize = true;
			this.optionsPanel.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
				new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 55F)});
			this.optionsPanel.Controls.Add(this.checkGraphicsOpt);
			this.optionsPanel.Controls.Add(this.checkTextOpt);
			this.optionsPanel.Controls.Add(this.checkImagesOpt);
			this.optionsPanel.Controls.Add(this.checkAnnotationsOpt);
			this.optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionsPanel.Location = new System.Drawing.Point(2, 23);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Padding = new System.Windows.Forms.Padding(9, 0, 9, 5);
			this.optionsPanel.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
			this.optionsPanel.Size = new System.Drawing.Size(184, 114);
			this.optionsPanel.TabIndex = 4;
			// 
			// checkGraphicsOpt
			// 
			this.optionsPanel.SetColumn(this.checkGraphicsOpt, 0);
			this.checkGraphicsOpt.Location = new System.Drawing.Point(12, 3);
			this.checkGraphicsOpt.Name = "checkGraphicsOpt";
			this.checkGraphicsOpt.Properties.Caption = "Keep Graphics";
			this.optionsPanel.SetRow(this.checkGraphicsOpt, 0);
			this.checkGraphicsOpt.Size = new System.Drawing.Size(160, 20);
			this.checkGraphicsOpt.TabIndex = 2;
			// 
			// checkTextOpt
			// 
			this.optionsPanel.SetColumn(this.checkTextOpt, 0);
			this.checkTextOpt.Location = new System.Drawing.Point(12, 29);
			this.checkTextOpt.Name = "checkTextOpt";
			this.checkTextOpt.Properties.Caption = "Keep Text";
			this.optionsPanel.SetRow(this.checkTextOpt, 1);
			this.checkTextOpt.Size = new System.Drawing.Size(160, 20);
			this.checkTextOpt.TabIndex = 1;
			// 
			// checkImagesOpt
			// 
			this.optionsPanel.SetColumn(this.checkImagesOpt, 0);
			this.checkImagesOpt.Location = new System.Drawing.Point(12, 55);
			this.checkImagesOpt.Name = "checkImagesOpt";
			this.checkImagesOpt.Properties.Caption = "Keep Images";
			this.optionsPanel.SetRow(this.checkImagesOpt, 2);
			this.checkImagesOpt.Size = new System.Drawing.Size(160, 20);
			this.checkImagesOpt.TabIndex = 3;
			// 
			// checkAnnotationsOpt
			// 
			this.optionsPanel.SetColumn(this.checkAnnotationsOpt, 0);
			this.checkAnnotationsOpt.Location = new System.Drawing.Point(12, 83);
			this.checkAnnotationsOpt.Name = "checkAnnotationsOpt";
			this.checkAnnotationsOpt.Properties.Caption = "Keep Annotations";
			this.optionsPanel.SetRow(this.checkAnnotationsOpt, 3);
			this.checkAnnotationsOpt.Size = new System.Drawing.Size(160, 20);
			this.checkAnnotationsOpt.TabIndex = 0;
			// 
			// clearContentBtn
			// 
			this.sidePanelLayout.SetColumn(this.clearContentBtn, 0);
			this.clearContentBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clearContentBtn.Location = new System.Drawing.Point(15, 15);
			this.clearContentBtn.Name = "clearContentBtn";
			this.sidePanelLayout.SetRow(this.clearContentBtn, 0);
			this.clearContentBtn.Size = new System.Drawing.Size(188, 23);
			this.clearContentBtn.TabIndex = 6;
			this.clearContentBtn.Text = "Clear Selected Content";
			this.clearContentBtn.Click += new System.EventHandler(this.OnButtonClearContentClick);
			// 
			// saveAsBtn
			// 
			this.sidePanelLayout.SetColumn(this.saveAsBtn, 0);
			this.saveAsBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.saveAsBtn.Location = new System.Drawing.Point(15, 229);
			this.saveAsBtn.Name = "saveAsBtn";
			this.sidePanelLayout.SetRow(this.saveAsBtn, 3);
			this.saveAsBtn.Size = new System.Drawing.Size(188, 23);
			this.saveAsBtn.TabIndex = 5;
			this.saveAsBtn.Text = "Save As...";
			this.saveAsBtn.Click += new System.EventHandler(this.OnSaveButtonClick);
			// 
			// openBtn
			// 
			this.sidePanelLayout.SetColumn(this.openBtn, 0);
			this.openBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.openBtn.Location = new System.Drawing.Point(15, 200);
			this.openBtn.Margin = new System.Windows.Forms.Padding(3, 14, 3, 3);
			this.openBtn.Name = "openBtn";
			this.sidePanelLayout.SetRow(this.openBtn, 2);
			this.openBtn.Size = new System.Drawing.Size(188, 23);
			this.openBtn.TabIndex = 0;
			this.openBtn.Text = "Load Document...";
			this.openBtn.Click += new System.EventHandler(this.OnButtonOpenClick);
			// 
			// sidePanel
			// 
			this.sidePanel.Controls.Add(this.sidePanelLayout);
			this.sidePanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.sidePanel.Location = new System.Drawing.Point(518, 0);
			this.sidePanel.MinimumSize = new System.Drawing.Size(200, 0);
			this.sidePanel.Name = "sidePanel";
			this.sidePanel.Size = new System.Drawing.Size(219, 564);
			this.sidePanel.TabIndex = 4;
			this.sidePanel.Text = "sidePanel1";
			// 
			// sidePanelLayout
			// 
			this.sidePanelLayout.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
				new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 100F)});
			this.sidePanelLayout.Controls.Add(this.clearContentBtn);
			this.sidePanelLayout.Controls.Add(this.saveAsBtn);
			this.sidePanelLayout.Controls.Add(this.openBtn);
			this.sidePanelLayout.Controls.Add(this.optionsGroup);
			this.sidePanelLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sidePanelLayout.Location = new System.Drawing.Point(1, 0);
			this.sidePanelLayout.Name = "sidePanelLayout";
			this.sidePanelLayout.Padding = new System.Windows.Forms.Padding(12);
			this.sidePanelLayout.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
				new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 100F)});
			this.sidePanelLayout.Size = new System.Drawing.Size(218, 564);
			this.sidePanelLayout.TabIndex = 6;
			// 
			// viewerPanel
			// 
			this.viewerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.viewerPanel.Controls.Add(this.pdfViewer);
			this.viewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewerPanel.Location = new System.Drawing.Point(0, 0);
			this.viewerPanel.Name = "viewerPanel";
			this.viewerPanel.Size = new System.Drawing.Size(518, 564);
			this.viewerPanel.TabIndex = 6;
			// 
			// PdfClearPageContent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.viewerPanel);
			this.Controls.Add(this.sidePanel);
			this.Name = "PdfClearPageContent";
			this.Size = new System.Drawing.Size(737, 564);
			((System.ComponentModel.ISupportInitialize)(this.optionsGroup)).EndInit();
			this.optionsGroup.ResumeLayout(false);
			this.optionsGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.optionsPanel)).EndInit();
			this.optionsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkGraphicsOpt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkTextOpt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkImagesOpt.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAnnotationsOpt.Properties)).EndInit();
			this.sidePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sidePanelLayout)).EndInit();
			this.sidePanelLayout.ResumeLayout(false);
			this.sidePanelLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewerPanel)).EndInit();
			this.viewerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraPdfViewer.PdfViewer pdfViewer;
		private DevExpress.XtraEditors.SimpleButton clearContentBtn;
		private DevExpress.XtraEditors.SimpleButton saveAsBtn;
		private DevExpress.XtraEditors.SimpleButton openBtn;
		private DevExpress.XtraEditors.GroupControl optionsGroup;
		private DevExpress.XtraEditors.CheckEdit checkGraphicsOpt;
		private DevExpress.XtraEditors.CheckEdit checkTextOpt;
		private DevExpress.XtraEditors.CheckEdit checkImagesOpt;
		private DevExpress.XtraEditors.CheckEdit checkAnnotationsOpt;
		private DevExpress.Utils.Layout.TablePanel sidePanelLayout;
		private DevExpress.XtraEditors.SidePanel sidePanel;
		private DevExpress.XtraEditors.PanelControl viewerPanel;
		private DevExpress.Utils.Layout.TablePanel optionsPanel;
	}
}
