namespace CynoVik
{
    partial class MuMarkerPanel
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dvMarkers = new System.Windows.Forms.DataGridView();
            this.txtHelp = new System.Windows.Forms.TextBox();
            this.btnNewMarker = new System.Windows.Forms.Button();
            this.btnDeleteMarker = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dvMarkers)).BeginInit();
            this.SuspendLayout();
            // 
            // dvMarkers
            // 
            this.dvMarkers.AllowUserToAddRows = false;
            this.dvMarkers.AllowUserToDeleteRows = false;
            this.dvMarkers.AllowUserToResizeRows = false;
            this.dvMarkers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dvMarkers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dvMarkers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvMarkers.Location = new System.Drawing.Point(0, 3);
            this.dvMarkers.MultiSelect = false;
            this.dvMarkers.Name = "dvMarkers";
            this.dvMarkers.Size = new System.Drawing.Size(428, 295);
            this.dvMarkers.TabIndex = 1;
            this.dvMarkers.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dvMarkers_CellEnter);
            this.dvMarkers.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dvMarkers_DataError);
            // 
            // txtHelp
            // 
            this.txtHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHelp.Location = new System.Drawing.Point(3, 329);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtHelp.Size = new System.Drawing.Size(422, 53);
            this.txtHelp.TabIndex = 2;
            // 
            // btnNewMarker
            // 
            this.btnNewMarker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewMarker.Location = new System.Drawing.Point(3, 302);
            this.btnNewMarker.Name = "btnNewMarker";
            this.btnNewMarker.Size = new System.Drawing.Size(75, 23);
            this.btnNewMarker.TabIndex = 3;
            this.btnNewMarker.Text = "New marker";
            this.btnNewMarker.UseVisualStyleBackColor = true;
            this.btnNewMarker.Click += new System.EventHandler(this.btnNewMarker_Click);
            // 
            // btnDeleteMarker
            // 
            this.btnDeleteMarker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteMarker.Location = new System.Drawing.Point(84, 302);
            this.btnDeleteMarker.Name = "btnDeleteMarker";
            this.btnDeleteMarker.Size = new System.Drawing.Size(91, 23);
            this.btnDeleteMarker.TabIndex = 4;
            this.btnDeleteMarker.Text = "Delete marker";
            this.btnDeleteMarker.UseVisualStyleBackColor = true;
            this.btnDeleteMarker.Click += new System.EventHandler(this.btnDeleteMarker_Click);
            // 
            // MuMarkerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDeleteMarker);
            this.Controls.Add(this.btnNewMarker);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.dvMarkers);
            this.MinimumSize = new System.Drawing.Size(349, 243);
            this.Name = "MuMarkerPanel";
            this.Size = new System.Drawing.Size(428, 385);
            ((System.ComponentModel.ISupportInitialize)(this.dvMarkers)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dvMarkers;
        private System.Windows.Forms.TextBox txtHelp;
        private System.Windows.Forms.Button btnNewMarker;
        private System.Windows.Forms.Button btnDeleteMarker;
    }
}
