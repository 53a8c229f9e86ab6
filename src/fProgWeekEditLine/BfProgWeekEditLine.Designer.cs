namespace Binder.fProgWeekEditLine
{
    partial class BfProgWeekEditLine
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
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lbValue = new System.Windows.Forms.Label();
            this.lbWeekday = new System.Windows.Forms.Label();
            this.cbActive = new System.Windows.Forms.CheckBox();
            this.cbT1 = new System.Windows.Forms.CheckBox();
            this.cbT2 = new System.Windows.Forms.CheckBox();
            this.cbT3 = new System.Windows.Forms.CheckBox();
            this.lbTracks = new System.Windows.Forms.Label();
            this.cbWeekday = new System.Windows.Forms.ComboBox();
            this.cbHour = new System.Windows.Forms.ComboBox();
            this.cbMinutes = new System.Windows.Forms.ComboBox();
            this.cbSeconds = new System.Windows.Forms.ComboBox();
            this.lbHour = new System.Windows.Forms.Label();
            this.lbMinutes = new System.Windows.Forms.Label();
            this.lbSeconds = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(12, 267);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(126, 43);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(151, 267);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(91, 43);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(12, 171);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(230, 20);
            this.tbValue.TabIndex = 2;
            this.tbValue.Text = "tbValue";
            this.tbValue.TextChanged += new System.EventHandler(this.tbValue_TextChanged);
            // 
            // lbValue
            // 
            this.lbValue.AutoSize = true;
            this.lbValue.Location = new System.Drawing.Point(9, 155);
            this.lbValue.Name = "lbValue";
            this.lbValue.Size = new System.Drawing.Size(42, 13);
            this.lbValue.TabIndex = 3;
            this.lbValue.Text = "lbValue";
            // 
            // lbWeekday
            // 
            this.lbWeekday.AutoSize = true;
            this.lbWeekday.Location = new System.Drawing.Point(9, 48);
            this.lbWeekday.Name = "lbWeekday";
            this.lbWeekday.Size = new System.Drawing.Size(61, 13);
            this.lbWeekday.TabIndex = 6;
            this.lbWeekday.Text = "lbWeekday";
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.Location = new System.Drawing.Point(12, 12);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new System.Drawing.Size(68, 17);
            this.cbActive.TabIndex = 11;
            this.cbActive.Text = "cbActive";
            this.cbActive.UseVisualStyleBackColor = true;
            // 
            // cbT1
            // 
            this.cbT1.AutoSize = true;
            this.cbT1.Location = new System.Drawing.Point(12, 229);
            this.cbT1.Name = "cbT1";
            this.cbT1.Size = new System.Drawing.Size(51, 17);
            this.cbT1.TabIndex = 12;
            this.cbT1.Text = "cbT1";
            this.cbT1.UseVisualStyleBackColor = true;
            // 
            // cbT2
            // 
            this.cbT2.AutoSize = true;
            this.cbT2.Location = new System.Drawing.Point(68, 229);
            this.cbT2.Name = "cbT2";
            this.cbT2.Size = new System.Drawing.Size(51, 17);
            this.cbT2.TabIndex = 13;
            this.cbT2.Text = "cbT2";
            this.cbT2.UseVisualStyleBackColor = true;
            // 
            // cbT3
            // 
            this.cbT3.AutoSize = true;
            this.cbT3.Location = new System.Drawing.Point(125, 229);
            this.cbT3.Name = "cbT3";
            this.cbT3.Size = new System.Drawing.Size(51, 17);
            this.cbT3.TabIndex = 14;
            this.cbT3.Text = "cbT3";
            this.cbT3.UseVisualStyleBackColor = true;
            // 
            // lbTracks
            // 
            this.lbTracks.AutoSize = true;
            this.lbTracks.Location = new System.Drawing.Point(9, 213);
            this.lbTracks.Name = "lbTracks";
            this.lbTracks.Size = new System.Drawing.Size(48, 13);
            this.lbTracks.TabIndex = 15;
            this.lbTracks.Text = "lbTracks";
            // 
            // cbWeekday
            // 
            this.cbWeekday.FormattingEnabled = true;
            this.cbWeekday.Location = new System.Drawing.Point(12, 64);
            this.cbWeekday.Name = "cbWeekday";
            this.cbWeekday.Size = new System.Drawing.Size(230, 21);
            this.cbWeekday.TabIndex = 17;
            this.cbWeekday.SelectedIndexChanged += new System.EventHandler(this.cbWeekday_SelectedIndexChanged);
            // 
            // cbHour
            // 
            this.cbHour.FormattingEnabled = true;
            this.cbHour.IntegralHeight = false;
            this.cbHour.Location = new System.Drawing.Point(12, 117);
            this.cbHour.MaxDropDownItems = 12;
            this.cbHour.Name = "cbHour";
            this.cbHour.Size = new System.Drawing.Size(65, 21);
            this.cbHour.TabIndex = 18;
            // 
            // cbMinutes
            // 
            this.cbMinutes.FormattingEnabled = true;
            this.cbMinutes.IntegralHeight = false;
            this.cbMinutes.Location = new System.Drawing.Point(95, 117);
            this.cbMinutes.MaxDropDownItems = 12;
            this.cbMinutes.Name = "cbMinutes";
            this.cbMinutes.Size = new System.Drawing.Size(65, 21);
            this.cbMinutes.TabIndex = 19;
            // 
            // cbSeconds
            // 
            this.cbSeconds.FormattingEnabled = true;
            this.cbSeconds.IntegralHeight = false;
            this.cbSeconds.Location = new System.Drawing.Point(177, 117);
            this.cbSeconds.MaxDropDownItems = 12;
            this.cbSeconds.Name = "cbSeconds";
            this.cbSeconds.Size = new System.Drawing.Size(65, 21);
            this.cbSeconds.TabIndex = 20;
            // 
            // lbHour
            // 
            this.lbHour.AutoSize = true;
            this.lbHour.Location = new System.Drawing.Point(9, 101);
            this.lbHour.Name = "lbHour";
            this.lbHour.Size = new System.Drawing.Size(38, 13);
            this.lbHour.TabIndex = 21;
            this.lbHour.Text = "lbHour";
            // 
            // lbMinutes
            // 
            this.lbMinutes.AutoSize = true;
            this.lbMinutes.Location = new System.Drawing.Point(92, 101);
            this.lbMinutes.Name = "lbMinutes";
            this.lbMinutes.Size = new System.Drawing.Size(52, 13);
            this.lbMinutes.TabIndex = 22;
            this.lbMinutes.Text = "lbMinutes";
            // 
            // lbSeconds
            // 
            this.lbSeconds.AutoSize = true;
            this.lbSeconds.Location = new System.Drawing.Point(174, 101);
            this.lbSeconds.Name = "lbSeconds";
            this.lbSeconds.Size = new System.Drawing.Size(57, 13);
            this.lbSeconds.TabIndex = 23;
            this.lbSeconds.Text = "lbSeconds";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(79, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 14);
            this.label1.TabIndex = 24;
            this.label1.Text = ":";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(166, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 14);
            this.label2.TabIndex = 25;
            this.label2.Text = ":";
            // 
            // BfProgWeekEditLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(255, 319);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSeconds);
            this.Controls.Add(this.lbMinutes);
            this.Controls.Add(this.lbHour);
            this.Controls.Add(this.cbSeconds);
            this.Controls.Add(this.cbMinutes);
            this.Controls.Add(this.cbHour);
            this.Controls.Add(this.cbWeekday);
            this.Controls.Add(this.lbTracks);
            this.Controls.Add(this.cbT3);
            this.Controls.Add(this.cbT2);
            this.Controls.Add(this.cbT1);
            this.Controls.Add(this.cbActive);
            this.Controls.Add(this.lbWeekday);
            this.Controls.Add(this.lbValue);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BfProgWeekEditLine";
            this.Text = "Edit Line";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label lbValue;
        private System.Windows.Forms.Label lbWeekday;
        private System.Windows.Forms.CheckBox cbActive;
        private System.Windows.Forms.CheckBox cbT1;
        private System.Windows.Forms.CheckBox cbT2;
        private System.Windows.Forms.CheckBox cbT3;
        private System.Windows.Forms.Label lbTracks;
        private System.Windows.Forms.ComboBox cbWeekday;
        private System.Windows.Forms.ComboBox cbHour;
        private System.Windows.Forms.ComboBox cbMinutes;
        private System.Windows.Forms.ComboBox cbSeconds;
        private System.Windows.Forms.Label lbHour;
        private System.Windows.Forms.Label lbMinutes;
        private System.Windows.Forms.Label lbSeconds;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
