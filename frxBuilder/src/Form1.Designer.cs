namespace CynoVik
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnMarkerDefs = new System.Windows.Forms.Button();
            this.btnAddRecording = new System.Windows.Forms.Button();
            this.btnOpenProject = new System.Windows.Forms.Button();
            this.btnSaveProject = new System.Windows.Forms.Button();
            this.lstParticipants = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnMarkerDefs
            // 
            this.btnMarkerDefs.Location = new System.Drawing.Point(12, 12);
            this.btnMarkerDefs.Name = "btnMarkerDefs";
            this.btnMarkerDefs.Size = new System.Drawing.Size(120, 23);
            this.btnMarkerDefs.TabIndex = 0;
            this.btnMarkerDefs.Text = "Marker definitions";
            this.btnMarkerDefs.UseVisualStyleBackColor = true;
            this.btnMarkerDefs.Click += new System.EventHandler(this.btnMarkerDefs_Click);
            // 
            // btnAddRecording
            // 
            this.btnAddRecording.Location = new System.Drawing.Point(138, 12);
            this.btnAddRecording.Name = "btnAddRecording";
            this.btnAddRecording.Size = new System.Drawing.Size(100, 23);
            this.btnAddRecording.TabIndex = 1;
            this.btnAddRecording.Text = "Add recording";
            this.btnAddRecording.UseVisualStyleBackColor = true;
            this.btnAddRecording.Click += new System.EventHandler(this.btnAddRecording_Click);
            // 
            // btnOpenProject
            // 
            this.btnOpenProject.Location = new System.Drawing.Point(244, 12);
            this.btnOpenProject.Name = "btnOpenProject";
            this.btnOpenProject.Size = new System.Drawing.Size(100, 23);
            this.btnOpenProject.TabIndex = 2;
            this.btnOpenProject.Text = "Open project";
            this.btnOpenProject.UseVisualStyleBackColor = true;
            this.btnOpenProject.Click += new System.EventHandler(this.btnOpenProject_Click);
            // 
            // btnSaveProject
            // 
            this.btnSaveProject.Location = new System.Drawing.Point(350, 12);
            this.btnSaveProject.Name = "btnSaveProject";
            this.btnSaveProject.Size = new System.Drawing.Size(100, 23);
            this.btnSaveProject.TabIndex = 3;
            this.btnSaveProject.Text = "Save project";
            this.btnSaveProject.UseVisualStyleBackColor = true;
            this.btnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
            // 
            // lstParticipants
            // 
            this.lstParticipants.Location = new System.Drawing.Point(12, 41);
            this.lstParticipants.Name = "lstParticipants";
            this.lstParticipants.Size = new System.Drawing.Size(438, 212);
            this.lstParticipants.TabIndex = 4;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 265);
            this.Controls.Add(this.lstParticipants);
            this.Controls.Add(this.btnSaveProject);
            this.Controls.Add(this.btnOpenProject);
            this.Controls.Add(this.btnAddRecording);
            this.Controls.Add(this.btnMarkerDefs);
            this.Name = "Form1";
            this.Text = "frx project builder";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnMarkerDefs;
        private System.Windows.Forms.Button btnAddRecording;
        private System.Windows.Forms.Button btnOpenProject;
        private System.Windows.Forms.Button btnSaveProject;
        private System.Windows.Forms.ListBox lstParticipants;
    }
}
