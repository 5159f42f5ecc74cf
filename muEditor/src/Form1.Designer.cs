namespace CynoVik
{
    partial class Form1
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
            this.btnOpenConfig = new System.Windows.Forms.Button();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.btnOpenMarkers = new System.Windows.Forms.Button();
            this.btnSaveMarkers = new System.Windows.Forms.Button();
            this.btnCutVideo = new System.Windows.Forms.Button();
            this.muConfigPanel1 = new CynoVik.MuConfigPanel();
            this.muMarkerPanel1 = new CynoVik.MuMarkerPanel();
            this.SuspendLayout();
            // 
            // btnOpenConfig
            // 
            this.btnOpenConfig.Location = new System.Drawing.Point(12, 12);
            this.btnOpenConfig.Name = "btnOpenConfig";
            this.btnOpenConfig.Size = new System.Drawing.Size(90, 23);
            this.btnOpenConfig.TabIndex = 0;
            this.btnOpenConfig.Text = "Open config";
            this.btnOpenConfig.UseVisualStyleBackColor = true;
            this.btnOpenConfig.Click += new System.EventHandler(this.btnOpenConfig_Click);
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(108, 12);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(90, 23);
            this.btnSaveConfig.TabIndex = 1;
            this.btnSaveConfig.Text = "Save config";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // btnOpenMarkers
            // 
            this.btnOpenMarkers.Location = new System.Drawing.Point(368, 12);
            this.btnOpenMarkers.Name = "btnOpenMarkers";
            this.btnOpenMarkers.Size = new System.Drawing.Size(90, 23);
            this.btnOpenMarkers.TabIndex = 2;
            this.btnOpenMarkers.Text = "Open markers";
            this.btnOpenMarkers.UseVisualStyleBackColor = true;
            this.btnOpenMarkers.Click += new System.EventHandler(this.btnOpenMarkers_Click);
            // 
            // btnSaveMarkers
            // 
            this.btnSaveMarkers.Location = new System.Drawing.Point(464, 12);
            this.btnSaveMarkers.Name = "btnSaveMarkers";
            this.btnSaveMarkers.Size = new System.Drawing.Size(90, 23);
            this.btnSaveMarkers.TabIndex = 3;
            this.btnSaveMarkers.Text = "Save markers";
            this.btnSaveMarkers.UseVisualStyleBackColor = true;
            this.btnSaveMarkers.Click += new System.EventHandler(this.btnSaveMarkers_Click);
            // 
            // btnCutVideo
            // 
            this.btnCutVideo.Location = new System.Drawing.Point(706, 12);
            this.btnCutVideo.Name = "btnCutVideo";
            this.btnCutVideo.Size = new System.Drawing.Size(90, 23);
            this.btnCutVideo.TabIndex = 4;
            this.btnCutVideo.Text = "Cut video";
            this.btnCutVideo.UseVisualStyleBackColor = true;
            this.btnCutVideo.Click += new System.EventHandler(this.btnCutVideo_Click);
            // 
            // muConfigPanel1
            // 
            this.muConfigPanel1.Location = new System.Drawing.Point(12, 41);
            this.muConfigPanel1.Name = "muConfigPanel1";
            this.muConfigPanel1.TabIndex = 5;
            // 
            // muMarkerPanel1
            // 
            this.muMarkerPanel1.Location = new System.Drawing.Point(368, 41);
            this.muMarkerPanel1.Name = "muMarkerPanel1";
            this.muMarkerPanel1.TabIndex = 6;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 438);
            this.Controls.Add(this.muMarkerPanel1);
            this.Controls.Add(this.muConfigPanel1);
            this.Controls.Add(this.btnCutVideo);
            this.Controls.Add(this.btnSaveMarkers);
            this.Controls.Add(this.btnOpenMarkers);
            this.Controls.Add(this.btnSaveConfig);
            this.Controls.Add(this.btnOpenConfig);
            this.Name = "Form1";
            this.Text = "muCap config and marker editor";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOpenConfig;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.Button btnOpenMarkers;
        private System.Windows.Forms.Button btnSaveMarkers;
        private System.Windows.Forms.Button btnCutVideo;
        private CynoVik.MuConfigPanel muConfigPanel1;
        private CynoVik.MuMarkerPanel muMarkerPanel1;
    }
}
