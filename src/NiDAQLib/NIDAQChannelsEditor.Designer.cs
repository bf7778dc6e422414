namespace NiDAQLib
{
    partial class NIDAQChannelsEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridControlDAQChannels = new DevExpress.XtraGrid.GridControl();
            this.bindingSourceDAQChannels = new System.Windows.Forms.BindingSource(this.components);
            this.gridViewDAQChannels = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.clmSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clmBoard = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clmName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clmType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clmDirection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.clmDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDAQChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDAQChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDAQChannels)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlDAQChannels
            // 
            this.gridControlDAQChannels.AllowDrop = true;
            this.gridControlDAQChannels.DataSource = this.bindingSourceDAQChannels;
            this.gridControlDAQChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.RelationName = "Level1";
            this.gridControlDAQChannels.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControlDAQChannels.Location = new System.Drawing.Point(0, 0);
            this.gridControlDAQChannels.MainView = this.gridViewDAQChannels;
            this.gridControlDAQChannels.Name = "gridControlDAQChannels";
            this.gridControlDAQChannels.Size = new System.Drawing.Size(562, 266);
            this.gridControlDAQChannels.TabIndex = 5;
            this.gridControlDAQChannels.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDAQChannels});
            this.gridControlDAQChannels.Click += new System.EventHandler(this.gridControlDAQChannels_Click);
            // 
            // bindingSourceDAQChannels
            // 
            this.bindingSourceDAQChannels.CurrentChanged += new System.EventHandler(this.bindingSourceDAQChannels_CurrentChanged);
            // 
            // gridViewDAQChannels
            // 
            this.gridViewDAQChannels.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.clmSelected,
            this.clmBoard,
            this.clmName,
            this.clmType,
            this.clmDirection,
            this.clmDescription});
            this.gridViewDAQChannels.GridControl = this.gridControlDAQChannels;
            this.gridViewDAQChannels.GroupCount = 1;
            this.gridViewDAQChannels.Name = "gridViewDAQChannels";
            this.gridViewDAQChannels.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewDAQChannels.OptionsSelection.MultiSelect = true;
            this.gridViewDAQChannels.OptionsView.ShowAutoFilterRow = true;
            this.gridViewDAQChannels.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.clmBoard, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // clmSelected
            // 
            this.clmSelected.Caption = "Selected";
            this.clmSelected.FieldName = "Selected";
            this.clmSelected.Name = "clmSelected";
            this.clmSelected.Visible = true;
            this.clmSelected.VisibleIndex = 0;
            this.clmSelected.Width = 42;
            // 
            // clmBoard
            // 
            this.clmBoard.Caption = "Board";
            this.clmBoard.FieldName = "Board";
            this.clmBoard.Name = "clmBoard";
            this.clmBoard.OptionsColumn.AllowEdit = false;
            this.clmBoard.Visible = true;
            this.clmBoard.VisibleIndex = 1;
            // 
            // clmName
            // 
            this.clmName.Caption = "Name";
            this.clmName.FieldName = "Name";
            this.clmName.Name = "clmName";
            this.clmName.OptionsColumn.AllowEdit = false;
            this.clmName.OptionsColumn.ReadOnly = true;
            this.clmName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.clmName.Visible = true;
            this.clmName.VisibleIndex = 1;
            this.clmName.Width = 124;
            // 
            // clmType
            // 
            this.clmType.Caption = "Type";
            this.clmType.FieldName = "Type";
            this.clmType.Name = "clmType";
            this.clmType.OptionsColumn.AllowEdit = false;
            this.clmType.OptionsColumn.ReadOnly = true;
            this.clmType.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.clmType.Visible = true;
            this.clmType.VisibleIndex = 2;
            this.clmType.Width = 124;
            // 
            // clmDirection
            // 
            this.clmDirection.Caption = "Direction";
            this.clmDirection.FieldName = "Direction";
            this.clmDirection.Name = "clmDirection";
            this.clmDirection.OptionsColumn.AllowEdit = false;
            this.clmDirection.OptionsColumn.ReadOnly = true;
            this.clmDirection.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.clmDirection.Visible = true;
            this.clmDirection.VisibleIndex = 3;
            this.clmDirection.Width = 124;
            // 
            // clmDescription
            // 
            this.clmDescription.Caption = "Description";
            this.clmDescription.FieldName = "Description";
            this.clmDescription.Name = "clmDescription";
            this.clmDescription.Visible = true;
            this.clmDescription.VisibleIndex = 4;
            this.clmDescription.Width = 130;
            // 
            // NIDAQChannelsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(562, 266);
            this.Controls.Add(this.gridControlDAQChannels);
            this.Name = "NIDAQChannelsEditor";
            this.Text = "Select Channels";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDAQChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDAQChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDAQChannels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControlDAQChannels;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDAQChannels;
        private DevExpress.XtraGrid.Columns.GridColumn clmName;
        private DevExpress.XtraGrid.Columns.GridColumn clmType;
        private DevExpress.XtraGrid.Columns.GridColumn clmDirection;
        private DevExpress.XtraGrid.Columns.GridColumn clmDescription;
        private DevExpress.XtraGrid.Columns.GridColumn clmSelected;
        private System.Windows.Forms.BindingSource bindingSourceDAQChannels;
        private DevExpress.XtraGrid.Columns.GridColumn clmBoard;
    }
}
