namespace GarnoNex
{
    partial class fBMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ssStatus = new System.Windows.Forms.StatusStrip();
            this.tspbRunning = new System.Windows.Forms.ToolStripProgressBar();
            this.tssMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssProgName = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssFTPServer = new System.Windows.Forms.ToolStripStatusLabel();
            this.msMenue = new System.Windows.Forms.MenuStrip();
            this.tsmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemote = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoteProgramSend = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoteProgramGet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRemoteDeleteProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRemoteDeleteAllProgs = new System.Windows.Forms.ToolStripMenuItem();
            this.tbParameter = new System.Windows.Forms.TabControl();
            this.tsmHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.ssStatus.SuspendLayout();
            this.msMenue.SuspendLayout();
            this.SuspendLayout();
            // 
            // ssStatus
            // 
            this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspbRunning,
            this.tssMessage,
            this.tssProgName,
            this.tssFTPServer});
            this.ssStatus.Location = new System.Drawing.Point(0, 357);
            this.ssStatus.Name = "ssStatus";
            this.ssStatus.Size = new System.Drawing.Size(784, 24);
            this.ssStatus.TabIndex = 0;
            this.ssStatus.Text = "Status";
            // 
            // tspbRunning
            // 
            this.tspbRunning.Name = "tspbRunning";
            this.tspbRunning.Size = new System.Drawing.Size(50, 18);
            this.tspbRunning.Step = 5;
            this.tspbRunning.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tspbRunning.Click += new System.EventHandler(this.tspbRunning_Click);
            // 
            // tssMessage
            // 
            this.tssMessage.BackColor = System.Drawing.SystemColors.Control;
            this.tssMessage.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tssMessage.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.tssMessage.ForeColor = System.Drawing.Color.ForestGreen;
            this.tssMessage.Name = "tssMessage";
            this.tssMessage.Size = new System.Drawing.Size(71, 19);
            this.tssMessage.Text = "tssMessage";
            // 
            // tssProgName
            // 
            this.tssProgName.Name = "tssProgName";
            this.tssProgName.Size = new System.Drawing.Size(78, 19);
            this.tssProgName.Text = "tssProgName";
            // 
            // tssFTPServer
            // 
            this.tssFTPServer.Name = "tssFTPServer";
            this.tssFTPServer.Size = new System.Drawing.Size(73, 19);
            this.tssFTPServer.Text = "tssFTPServer";
            this.tssFTPServer.Click += new System.EventHandler(this.tssFTPServer_Click);
            // 
            // msMenue
            // 
            this.msMenue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFile,
            this.tsmRemote,
            this.tsmHelp});
            this.msMenue.Location = new System.Drawing.Point(0, 0);
            this.msMenue.Name = "msMenue";
            this.msMenue.Size = new System.Drawing.Size(784, 24);
            this.msMenue.TabIndex = 1;
            this.msMenue.Text = "msMenue";
            // 
            // tsmFile
            // 
            this.tsmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFileNew,
            this.tsmFileOpen,
            this.toolStripSeparator2,
            this.tsmFileSave,
            this.toolStripSeparator1,
            this.tsmFileExit});
            this.tsmFile.Name = "tsmFile";
            this.tsmFile.Size = new System.Drawing.Size(37, 20);
            this.tsmFile.Text = "File";
            // 
            // tsmFileNew
            // 
            this.tsmFileNew.Name = "tsmFileNew";
            this.tsmFileNew.Size = new System.Drawing.Size(103, 22);
            this.tsmFileNew.Text = "New";
            this.tsmFileNew.Click += new System.EventHandler(this.tsmFileNew_Click);
            // 
            // tsmFileOpen
            // 
            this.tsmFileOpen.Name = "tsmFileOpen";
            this.tsmFileOpen.Size = new System.Drawing.Size(103, 22);
            this.tsmFileOpen.Text = "Open";
            this.tsmFileOpen.Click += new System.EventHandler(this.tsmFileOpen_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(100, 6);
            // 
            // tsmFileSave
            // 
            this.tsmFileSave.Name = "tsmFileSave";
            this.tsmFileSave.Size = new System.Drawing.Size(103, 22);
            this.tsmFileSave.Text = "Save";
            this.tsmFileSave.Click += new System.EventHandler(this.tsmFileSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(100, 6);
            // 
            // tsmFileExit
            // 
            this.tsmFileExit.Name = "tsmFileExit";
            this.tsmFileExit.Size = new System.Drawing.Size(103, 22);
            this.tsmFileExit.Text = "Exit";
            this.tsmFileExit.Click += new System.EventHandler(this.tsmFileExit_Click);
            // 
            // tsmRemote
            // 
            this.tsmRemote.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRemoteProgramSend,
            this.tsmRemoteProgramGet,
            this.toolStripSeparator4,
            this.tsmRemoteDeleteProgram,
            this.toolStripSeparator5,
            this.tsmRemoteDeleteAllProgs});
            this.tsmRemote.Name = "tsmRemote";
            this.tsmRemote.Size = new System.Drawing.Size(60, 20);
            this.tsmRemote.Text = "Remote";
            // 
            // tsmRemoteProgramSend
            // 
            this.tsmRemoteProgramSend.Name = "tsmRemoteProgramSend";
            this.tsmRemoteProgramSend.Size = new System.Drawing.Size(176, 22);
            this.tsmRemoteProgramSend.Text = "Send program";
            this.tsmRemoteProgramSend.Click += new System.EventHandler(this.tsmRemoteProgramSend_Click);
            // 
            // tsmRemoteProgramGet
            // 
            this.tsmRemoteProgramGet.Name = "tsmRemoteProgramGet";
            this.tsmRemoteProgramGet.Size = new System.Drawing.Size(176, 22);
            this.tsmRemoteProgramGet.Text = "Get program";
            this.tsmRemoteProgramGet.Click += new System.EventHandler(this.tsmRemoteProgramGet_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(173, 6);
            // 
            // tsmRemoteDeleteProgram
            // 
            this.tsmRemoteDeleteProgram.Name = "tsmRemoteDeleteProgram";
            this.tsmRemoteDeleteProgram.Size = new System.Drawing.Size(176, 22);
            this.tsmRemoteDeleteProgram.Text = "Delete program";
            this.tsmRemoteDeleteProgram.Click += new System.EventHandler(this.tsmRemoteDeleteProgram_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(173, 6);
            // 
            // tsmRemoteDeleteAllProgs
            // 
            this.tsmRemoteDeleteAllProgs.Name = "tsmRemoteDeleteAllProgs";
            this.tsmRemoteDeleteAllProgs.Size = new System.Drawing.Size(176, 22);
            this.tsmRemoteDeleteAllProgs.Text = "Delete all programs";
            this.tsmRemoteDeleteAllProgs.Click += new System.EventHandler(this.tsmRemoteDeleteAllProgs_Click);
            // 
            // tbParameter
            // 
            this.tbParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbParameter.Location = new System.Drawing.Point(0, 24);
            this.tbParameter.Name = "tbParameter";
            this.tbParameter.SelectedIndex = 0;
            this.tbParameter.Size = new System.Drawing.Size(784, 333);
            this.tbParameter.TabIndex = 4;
            // 
            // tsmHelp
            // 
            this.tsmHelp.Name = "tsmHelp";
            this.tsmHelp.Size = new System.Drawing.Size(44, 20);
            this.tsmHelp.Text = "Help";
            this.tsmHelp.Click += new System.EventHandler(this.tsmHelp_Click);
            // 
            // fBMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 381);
            this.Controls.Add(this.tbParameter);
            this.Controls.Add(this.ssStatus);
            this.Controls.Add(this.msMenue);
            this.MainMenuStrip = this.msMenue;
            this.MinimumSize = new System.Drawing.Size(800, 400);
            this.Name = "fBMain";
            this.Text = "ZALRONOR Week Program Editor";
            this.ssStatus.ResumeLayout(false);
            this.ssStatus.PerformLayout();
            this.msMenue.ResumeLayout(false);
            this.msMenue.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip ssStatus;
        private System.Windows.Forms.MenuStrip msMenue;
        private System.Windows.Forms.ToolStripMenuItem tsmFile;
        private System.Windows.Forms.ToolStripMenuItem tsmFileNew;
        private System.Windows.Forms.ToolStripMenuItem tsmFileOpen;
        private System.Windows.Forms.ToolStripMenuItem tsmFileSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmRemote;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoteProgramSend;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoteProgramGet;
        private System.Windows.Forms.ToolStripStatusLabel tssFTPServer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmFileExit;
        private System.Windows.Forms.TabControl tbParameter;
        private System.Windows.Forms.ToolStripStatusLabel tssProgName;
        private System.Windows.Forms.ToolStripStatusLabel tssMessage;
        private System.Windows.Forms.ToolStripProgressBar tspbRunning;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoteDeleteAllProgs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoteDeleteProgram;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tsmHelp;
    }
}
