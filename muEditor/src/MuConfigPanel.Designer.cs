namespace CynoVik
{
    partial class MuConfigPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkCaptureCam = new System.Windows.Forms.CheckBox();
            this.chkMultiRec = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMultiRecNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMarkerDefsPath = new System.Windows.Forms.TextBox();
            this.txtVideoPath = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTicksPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblPathExample = new System.Windows.Forms.Label();
            this.txtVideoDeviceNum = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPxPos = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtColorStart = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtColorPause = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtColorStop = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtColorQuit = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.chkGraphicMode = new System.Windows.Forms.CheckBox();
            this.chkDebugWindow = new System.Windows.Forms.CheckBox();
            this.chkAllowQuit = new System.Windows.Forms.CheckBox();
            this.txtHelp = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkCaptureCam
            // 
            this.chkCaptureCam.AutoSize = true;
            this.chkCaptureCam.Location = new System.Drawing.Point(3, 3);
            this.chkCaptureCam.Name = "chkCaptureCam";
            this.chkCaptureCam.Size = new System.Drawing.Size(102, 17);
            this.chkCaptureCam.TabIndex = 0;
            this.chkCaptureCam.Text = "Capture Camera";
            this.chkCaptureCam.UseVisualStyleBackColor = true;
            this.chkCaptureCam.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // chkMultiRec
            // 
            this.chkMultiRec.AutoSize = true;
            this.chkMultiRec.Location = new System.Drawing.Point(3, 29);
            this.chkMultiRec.Name = "chkMultiRec";
            this.chkMultiRec.Size = new System.Drawing.Size(165, 17);
            this.chkMultiRec.TabIndex = 1;
            this.chkMultiRec.Text = "Enable recording multiple files";
            this.chkMultiRec.UseVisualStyleBackColor = true;
            this.chkMultiRec.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(176, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Starting file number:";
            // 
            // txtMultiRecNum
            // 
            this.txtMultiRecNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMultiRecNum.Location = new System.Drawing.Point(282, 27);
            this.txtMultiRecNum.Name = "txtMultiRecNum";
            this.txtMultiRecNum.Size = new System.Drawing.Size(65, 20);
            this.txtMultiRecNum.TabIndex = 3;
            this.txtMultiRecNum.Text = "1";
            this.txtMultiRecNum.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Marker definitions file:";
            // 
            // txtMarkerDefsPath
            // 
            this.txtMarkerDefsPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMarkerDefsPath.Location = new System.Drawing.Point(115, 53);
            this.txtMarkerDefsPath.Name = "txtMarkerDefsPath";
            this.txtMarkerDefsPath.Size = new System.Drawing.Size(232, 20);
            this.txtMarkerDefsPath.TabIndex = 4;
            this.txtMarkerDefsPath.Text = "markers.csv";
            this.txtMarkerDefsPath.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // txtVideoPath
            // 
            this.txtVideoPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVideoPath.Location = new System.Drawing.Point(115, 79);
            this.txtVideoPath.Name = "txtVideoPath";
            this.txtVideoPath.Size = new System.Drawing.Size(232, 20);
            this.txtVideoPath.TabIndex = 5;
            this.txtVideoPath.Text = "%PC%.wmv";
            this.txtVideoPath.TextChanged += new System.EventHandler(this.txtVideoPath_TextChanged);
            this.txtVideoPath.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Video target file name:";
            // 
            // txtTicksPath
            // 
            this.txtTicksPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTicksPath.Location = new System.Drawing.Point(115, 105);
            this.txtTicksPath.Name = "txtTicksPath";
            this.txtTicksPath.Size = new System.Drawing.Size(232, 20);
            this.txtTicksPath.TabIndex = 6;
            this.txtTicksPath.Text = "%PC%.csv";
            this.txtTicksPath.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(111, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Marker table filename:";
            // 
            // lblPathExample
            // 
            this.lblPathExample.AutoSize = true;
            this.lblPathExample.Location = new System.Drawing.Point(95, 134);
            this.lblPathExample.Name = "lblPathExample";
            this.lblPathExample.Size = new System.Drawing.Size(0, 13);
            this.lblPathExample.TabIndex = 10;
            this.lblPathExample.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVideoDeviceNum
            // 
            this.txtVideoDeviceNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVideoDeviceNum.Location = new System.Drawing.Point(282, 1);
            this.txtVideoDeviceNum.Name = "txtVideoDeviceNum";
            this.txtVideoDeviceNum.Size = new System.Drawing.Size(65, 20);
            this.txtVideoDeviceNum.TabIndex = 2;
            this.txtVideoDeviceNum.Text = "0";
            this.txtVideoDeviceNum.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(166, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Video device number:";
            // 
            // txtPxPos
            // 
            this.txtPxPos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPxPos.Location = new System.Drawing.Point(260, 157);
            this.txtPxPos.Name = "txtPxPos";
            this.txtPxPos.Size = new System.Drawing.Size(87, 20);
            this.txtPxPos.TabIndex = 7;
            this.txtPxPos.Text = "20,24";
            this.txtPxPos.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 160);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(141, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Screen sensor pixel position:";
            // 
            // txtColorStart
            // 
            this.txtColorStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColorStart.Location = new System.Drawing.Point(236, 183);
            this.txtColorStart.Name = "txtColorStart";
            this.txtColorStart.Size = new System.Drawing.Size(111, 20);
            this.txtColorStart.TabIndex = 8;
            this.txtColorStart.Text = "242,242,242";
            this.txtColorStart.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 186);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(144, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Trigger color \"Start Capture\":";
            // 
            // txtColorPause
            // 
            this.txtColorPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColorPause.Location = new System.Drawing.Point(236, 209);
            this.txtColorPause.Name = "txtColorPause";
            this.txtColorPause.Size = new System.Drawing.Size(111, 20);
            this.txtColorPause.TabIndex = 9;
            this.txtColorPause.Text = "243,243,243";
            this.txtColorPause.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(0, 212);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(152, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Trigger color \"Pause Capture\":";
            // 
            // txtColorStop
            // 
            this.txtColorStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColorStop.Location = new System.Drawing.Point(236, 235);
            this.txtColorStop.Name = "txtColorStop";
            this.txtColorStop.Size = new System.Drawing.Size(111, 20);
            this.txtColorStop.TabIndex = 10;
            this.txtColorStop.Text = "244,244,244";
            this.txtColorStop.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0, 238);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(144, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "Trigger color \"Stop Capture\":";
            // 
            // txtColorQuit
            // 
            this.txtColorQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColorQuit.Location = new System.Drawing.Point(236, 261);
            this.txtColorQuit.Name = "txtColorQuit";
            this.txtColorQuit.Size = new System.Drawing.Size(111, 20);
            this.txtColorQuit.TabIndex = 11;
            this.txtColorQuit.Text = "245,245,245";
            this.txtColorQuit.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(0, 264);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(137, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "Trigger color \"Quit muCap\":";
            // 
            // chkGraphicMode
            // 
            this.chkGraphicMode.AutoSize = true;
            this.chkGraphicMode.Location = new System.Drawing.Point(3, 289);
            this.chkGraphicMode.Name = "chkGraphicMode";
            this.chkGraphicMode.Size = new System.Drawing.Size(93, 17);
            this.chkGraphicMode.TabIndex = 12;
            this.chkGraphicMode.Text = "Graphic Mode";
            this.chkGraphicMode.UseVisualStyleBackColor = true;
            this.chkGraphicMode.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // chkDebugWindow
            // 
            this.chkDebugWindow.AutoSize = true;
            this.chkDebugWindow.Location = new System.Drawing.Point(3, 312);
            this.chkDebugWindow.Name = "chkDebugWindow";
            this.chkDebugWindow.Size = new System.Drawing.Size(130, 17);
            this.chkDebugWindow.TabIndex = 13;
            this.chkDebugWindow.Text = "Show Debug Window";
            this.chkDebugWindow.UseVisualStyleBackColor = true;
            this.chkDebugWindow.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // chkAllowQuit
            // 
            this.chkAllowQuit.AutoSize = true;
            this.chkAllowQuit.Location = new System.Drawing.Point(146, 289);
            this.chkAllowQuit.Name = "chkAllowQuit";
            this.chkAllowQuit.Size = new System.Drawing.Size(158, 17);
            this.chkAllowQuit.TabIndex = 14;
            this.chkAllowQuit.Text = "Allow quit button before end";
            this.chkAllowQuit.UseVisualStyleBackColor = true;
            this.chkAllowQuit.Enter += new System.EventHandler(this.chkCaptureCam_Enter);
            // 
            // txtHelp
            // 
            this.txtHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHelp.Location = new System.Drawing.Point(3, 335);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtHelp.Size = new System.Drawing.Size(344, 35);
            this.txtHelp.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(40, 134);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 28;
            this.label5.Text = "example:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // MuConfigPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.chkAllowQuit);
            this.Controls.Add(this.chkDebugWindow);
            this.Controls.Add(this.chkGraphicMode);
            this.Controls.Add(this.txtColorQuit);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtColorStop);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtColorPause);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtColorStart);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtPxPos);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtVideoDeviceNum);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblPathExample);
            this.Controls.Add(this.txtTicksPath);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtVideoPath);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtMarkerDefsPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMultiRecNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkMultiRec);
            this.Controls.Add(this.chkCaptureCam);
            this.MinimumSize = new System.Drawing.Size(350, 373);
            this.Name = "MuConfigPanel";
            this.Size = new System.Drawing.Size(350, 373);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.CheckBox chkCaptureCam;
        private System.Windows.Forms.CheckBox chkMultiRec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMultiRecNum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMarkerDefsPath;
        private System.Windows.Forms.TextBox txtVideoPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTicksPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblPathExample;
        private System.Windows.Forms.TextBox txtVideoDeviceNum;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPxPos;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtColorStart;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtColorPause;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtColorStop;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtColorQuit;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chkGraphicMode;
        private System.Windows.Forms.CheckBox chkDebugWindow;
        private System.Windows.Forms.CheckBox chkAllowQuit;
        private System.Windows.Forms.TextBox txtHelp;
        public System.Windows.Forms.Label label5;
    }
}
