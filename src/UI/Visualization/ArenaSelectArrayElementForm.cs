/*
 * Reads the index bounds and dimension count from either a control's SimulationVar or a response's
 * SimulationOutput, then limits two spin boxes to those bounds. The constructor runs
 * InitializeComponent before SetRange, because SetRange writes to the spin boxes and labels that
 * InitializeComponent creates. m_NumDimensions is stored once in the constructor. It both hides
 * the second spin box and decides what Dimension2 returns, so the caller reads the choice through
 * the two properties after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ELDENIA.ADK.UI;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// Dialog in which the user picks one element of a whole-array control (DecisionVariable) or
    /// response (OutputVariable) within its index ranges. After OK, Dimension1 and Dimension2 hold
    /// the choice; Dimension2 is -1 for a 1-D array.
    /// </summary>
    public class ArenaSelectArrayElementForm : Form
    {
        /// <summary>
        /// Set only in the constructor; any value above 1 counts as two-dimensional, both for
        /// visibility and for Dimension2.
        /// </summary>
        private int m_NumDimensions;

        internal Label LabelDim1;
        internal Label LabelDim2;
        internal NumericUpDown NumDim1;
        internal NumericUpDown NumDim2;
        internal Button BtnOK;
        internal Button BtnCancel;

        public ArenaSelectArrayElementForm(object var)
        {
            InitializeComponent();

            string name;
            int lo1, hi1, lo2, hi2;
            // Any object that is not a DecisionVariable is cast to OutputVariable, so an object of
            // another type throws InvalidCastException here.
            if (var is DecisionVariable)
            {
                SimulationVariable sv = ((DecisionVariable)var).SimulationVar;
                name = ((DecisionVariable)var).Name;
                m_NumDimensions = sv.NumDimensions;
                lo1 = sv.Dim1LowerLimit; hi1 = sv.Dim1UpperLimit; lo2 = sv.Dim2LowerLimit; hi2 = sv.Dim2UpperLimit;
            }
            else
            {
                SimulationOutput so = ((OutputVariable)var).SimulationOutput;
                name = ((OutputVariable)var).Name;
                m_NumDimensions = so.NumDimensions;
                lo1 = so.Dim1LowerLimit; hi1 = so.Dim1UpperLimit; lo2 = so.Dim2LowerLimit; hi2 = so.Dim2UpperLimit;
            }

            Text = name;
            SetRange(NumDim1, LabelDim1, 1, lo1, hi1);
            // The second range is set even for a 1-D array, from whatever limits it reports; it is
            // only hidden afterwards.
            SetRange(NumDim2, LabelDim2, 2, lo2, hi2);
            // A 1-D array has no second index to choose.
            NumDim2.Visible = LabelDim2.Visible = m_NumDimensions > 1;
            BtnOK.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Ok");
            BtnCancel.Text = CServiceManager.Instance.ApplicationResourceReader.GetString("", "General.Cancel");
        }

        public int Dimension1
        {
            get { return (int)NumDim1.Value; }
        }

        public int Dimension2
        {
            get { return m_NumDimensions > 1 ? (int)NumDim2.Value : -1; }
        }

        /// <summary>
        /// Minimum is set first and Value is set to lo, so the value is always inside the range. If
        /// hi is below lo, the maximum is raised to lo and the box holds only that value: lo 3 and
        /// hi 1 give the range 3 to 3 and the label "Index 1 (3 - 3):", because the label shows
        /// num.Maximum rather than hi.
        /// </summary>
        private static void SetRange(NumericUpDown num, Label label, int dim, int lo, int hi)
        {
            num.Minimum = lo;
            num.Maximum = Math.Max(lo, hi);
            num.Value = lo;
            label.Text = string.Format("Index {0} ({1} - {2}):", dim, lo, num.Maximum);
        }

        private void InitializeComponent()
        {
            this.LabelDim1 = new Label();
            this.LabelDim2 = new Label();
            this.NumDim1 = new NumericUpDown();
            this.NumDim2 = new NumericUpDown();
            this.BtnOK = new Button();
            this.BtnCancel = new Button();
            this.SuspendLayout();
            this.LabelDim1.AutoSize = true;
            this.LabelDim1.Location = new Point(12, 16);
            this.LabelDim2.AutoSize = true;
            this.LabelDim2.Location = new Point(12, 48);
            this.NumDim1.Location = new Point(160, 12);
            this.NumDim1.Size = new Size(80, 20);
            this.NumDim2.Location = new Point(160, 44);
            this.NumDim2.Size = new Size(80, 20);
            this.BtnOK.DialogResult = DialogResult.OK;
            this.BtnOK.Location = new Point(84, 84);
            this.BtnOK.Size = new Size(75, 23);
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new Point(165, 84);
            this.BtnCancel.Size = new Size(75, 23);
            this.AcceptButton = this.BtnOK;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new Size(254, 120);
            this.Controls.AddRange(new Control[] { this.LabelDim1, this.NumDim1, this.LabelDim2, this.NumDim2, this.BtnOK, this.BtnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ArenaSelectArrayElementForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
