using System.Drawing;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Panel the editor shows while a problem loads: the file name and a status line that the
    /// loader updates through StatusDisplay.
    /// </summary>
    public class LoadingFileForm : UserControl, ControlForm
    {
        public delegate void UpdateStatus(string text);

        internal Label LabelFile;
        internal Label LabelStatus;

        public LoadingFileForm(string fileName)
        {
            InitializeComponent();
            LabelFile.Text = fileName;
        }

        /// <summary>
        /// Writes the text to the status line and repaints it at once, since loading runs on the
        /// UI thread.
        /// </summary>
        public UpdateStatus StatusDisplay
        {
            get { return new UpdateStatus(SetStatus); }
        }

        private void SetStatus(string text)
        {
            LabelStatus.Text = text;
            LabelStatus.Refresh();
        }

        public void Activate()
        {
        }

        private void InitializeComponent()
        {
            this.LabelFile = new Label();
            this.LabelStatus = new Label();
            this.SuspendLayout();
            this.LabelFile.AutoSize = true;
            this.LabelFile.Location = new Point(24, 24);
            this.LabelFile.Name = "LabelFile";
            this.LabelStatus.AutoSize = true;
            this.LabelStatus.Location = new Point(24, 56);
            this.LabelStatus.Name = "LabelStatus";
            this.Controls.Add(this.LabelFile);
            this.Controls.Add(this.LabelStatus);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "LoadingFileForm";
            this.Size = new Size(400, 120);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
