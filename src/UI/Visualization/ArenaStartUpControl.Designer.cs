using ELDENIA.ADK.UI;
namespace ELDENIA.Arena.UI.Visualization
{
	public class ArenaStartUpControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.LinkLabel LinkFile4;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.PictureBox QualaVanLogo;
		internal System.Windows.Forms.GroupBox GroupRecent;
		internal System.Windows.Forms.LinkLabel LinkFile3;
		internal System.Windows.Forms.LinkLabel LinkFile2;
		internal System.Windows.Forms.LinkLabel LinkFile1;
		internal System.Windows.Forms.Button NewButton;
		internal System.Windows.Forms.LinkLabel QualaVanLink;
		internal System.Windows.Forms.Button BtnBrowse;
		internal System.Windows.Forms.Label Label3;
		
		#region " Windows Form Designer generated code "
		
		public ArenaStartUpControl()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();

			//Resources loader
            Label1.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaStartUpControl.Label1.Text");
            GroupRecent.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaStartUpControl.GroupRecent.Text");
            NewButton.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaStartUpControl.NewButton.Text");
            QualaVanLink.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaStartUpControl.OpTekLink.Text");
            BtnBrowse.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Browse");
            Label3.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "ArenaStartUpControl.Label3.Text");
        }

		
		//ArenaStartUpControl overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		
		//Required by the Windows Form Designer
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArenaStartUpControl));
            this.Label2 = new System.Windows.Forms.Label();
            this.LinkFile4 = new System.Windows.Forms.LinkLabel();
            this.Label1 = new System.Windows.Forms.Label();
            this.QualaVanLogo = new System.Windows.Forms.PictureBox();
            this.GroupRecent = new System.Windows.Forms.GroupBox();
            this.LinkFile3 = new System.Windows.Forms.LinkLabel();
            this.LinkFile2 = new System.Windows.Forms.LinkLabel();
            this.LinkFile1 = new System.Windows.Forms.LinkLabel();
            this.NewButton = new System.Windows.Forms.Button();
            this.QualaVanLink = new System.Windows.Forms.LinkLabel();
            this.BtnBrowse = new System.Windows.Forms.Button();
            this.Label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.QualaVanLogo)).BeginInit();
            this.GroupRecent.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(246, 72);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(200, 96);
            this.Label2.TabIndex = 31;
            this.Label2.Text = resources.GetString("Label2.Text");
            this.Label2.Visible = false;
            // 
            // LinkFile4
            // 
            this.LinkFile4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LinkFile4.BackColor = System.Drawing.Color.Transparent;
            this.LinkFile4.Location = new System.Drawing.Point(12, 106);
            this.LinkFile4.Name = "LinkFile4";
            this.LinkFile4.Size = new System.Drawing.Size(416, 16);
            this.LinkFile4.TabIndex = 3;
            this.LinkFile4.TabStop = true;
            this.LinkFile4.Text = "Recent File 4";
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(246, 32);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(200, 32);
            this.Label1.TabIndex = 30;
            this.Label1.Text = "You do not have a license for OptQuest for Arena.";
            this.Label1.Visible = false;
            // 
            // QualaVanLogo
            // 
            this.QualaVanLogo.BackColor = System.Drawing.Color.Transparent;
            this.QualaVanLogo.Image = ((System.Drawing.Image)(resources.GetObject("QualaVanLogo.Image")));
            this.QualaVanLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QualaVanLogo.Location = new System.Drawing.Point(94, 24);
            this.QualaVanLogo.Name = "QualaVanLogo";
            this.QualaVanLogo.Size = new System.Drawing.Size(230, 200);
            this.QualaVanLogo.TabIndex = 29;
            this.QualaVanLogo.TabStop = false;
            // 
            // GroupRecent
            // 
            this.GroupRecent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupRecent.BackColor = System.Drawing.Color.Transparent;
            this.GroupRecent.Controls.Add(this.LinkFile4);
            this.GroupRecent.Controls.Add(this.LinkFile3);
            this.GroupRecent.Controls.Add(this.LinkFile2);
            this.GroupRecent.Controls.Add(this.LinkFile1);
            this.GroupRecent.Location = new System.Drawing.Point(6, 288);
            this.GroupRecent.Name = "GroupRecent";
            this.GroupRecent.Size = new System.Drawing.Size(440, 136);
            this.GroupRecent.TabIndex = 27;
            this.GroupRecent.TabStop = false;
            this.GroupRecent.Text = "Recent Optimizations";
            // 
            // LinkFile3
            // 
            this.LinkFile3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LinkFile3.BackColor = System.Drawing.Color.Transparent;
            this.LinkFile3.Location = new System.Drawing.Point(12, 82);
            this.LinkFile3.Name = "LinkFile3";
            this.LinkFile3.Size = new System.Drawing.Size(416, 16);
            this.LinkFile3.TabIndex = 2;
            this.LinkFile3.TabStop = true;
            this.LinkFile3.Text = "Recent File 3";
            // 
            // LinkFile2
            // 
            this.LinkFile2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LinkFile2.BackColor = System.Drawing.Color.Transparent;
            this.LinkFile2.Location = new System.Drawing.Point(12, 58);
            this.LinkFile2.Name = "LinkFile2";
            this.LinkFile2.Size = new System.Drawing.Size(416, 16);
            this.LinkFile2.TabIndex = 1;
            this.LinkFile2.TabStop = true;
            this.LinkFile2.Text = "Recent File 2";
            // 
            // LinkFile1
            // 
            this.LinkFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LinkFile1.BackColor = System.Drawing.Color.Transparent;
            this.LinkFile1.Location = new System.Drawing.Point(12, 34);
            this.LinkFile1.Name = "LinkFile1";
            this.LinkFile1.Size = new System.Drawing.Size(416, 16);
            this.LinkFile1.TabIndex = 0;
            this.LinkFile1.TabStop = true;
            this.LinkFile1.Text = "Recent File 1";
            // 
            // NewButton
            // 
            this.NewButton.BackColor = System.Drawing.SystemColors.Control;
            this.NewButton.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NewButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NewButton.Location = new System.Drawing.Point(318, 440);
            this.NewButton.Name = "NewButton";
            this.NewButton.Size = new System.Drawing.Size(120, 40);
            this.NewButton.TabIndex = 26;
            this.NewButton.Text = "New Optimization";
            this.NewButton.UseVisualStyleBackColor = false;
            // 
            // QualaVanLink
            // 
            this.QualaVanLink.BackColor = System.Drawing.Color.Transparent;
            this.QualaVanLink.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.QualaVanLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.QualaVanLink.LinkArea = new System.Windows.Forms.LinkArea(11, 22);
            this.QualaVanLink.Location = new System.Drawing.Point(94, 248);
            this.QualaVanLink.Name = "QualaVanLink";
            this.QualaVanLink.Size = new System.Drawing.Size(248, 23);
            this.QualaVanLink.TabIndex = 28;
            this.QualaVanLink.TabStop = true;
            this.QualaVanLink.Text = "Visit us at www.optvendor.example";
            this.QualaVanLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.QualaVanLink.UseCompatibleTextRendering = true;
            // 
            // BtnBrowse
            // 
            this.BtnBrowse.BackColor = System.Drawing.SystemColors.Control;
            this.BtnBrowse.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BtnBrowse.Location = new System.Drawing.Point(30, 440);
            this.BtnBrowse.Name = "BtnBrowse";
            this.BtnBrowse.Size = new System.Drawing.Size(120, 40);
            this.BtnBrowse.TabIndex = 25;
            this.BtnBrowse.Text = "Browse...";
            this.BtnBrowse.UseVisualStyleBackColor = false;
            // 
            // Label3
            // 
            this.Label3.Location = new System.Drawing.Point(246, 176);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(200, 64);
            this.Label3.TabIndex = 32;
            this.Label3.Text = "Information about an OptQuest for Arena license may be obtained from your local representative, or Contoso Systems at (555) 010-0199.";
            this.Label3.Visible = false;
            // 
            // ArenaStartUpControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.QualaVanLogo);
            this.Controls.Add(this.GroupRecent);
            this.Controls.Add(this.NewButton);
            this.Controls.Add(this.QualaVanLink);
            this.Controls.Add(this.BtnBrowse);
            this.Controls.Add(this.Label3);
            this.Name = "ArenaStartUpControl";
            this.Size = new System.Drawing.Size(452, 504);
            ((System.ComponentModel.ISupportInitialize)(this.QualaVanLogo)).EndInit();
            this.GroupRecent.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
