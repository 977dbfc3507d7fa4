/*
 * Shows an optimization business object in an editor window. The constructor passes the service
 * provider and object to the base, then builds a fixed 600 by 517 layout holding one button.
 * DataObject hides the base property with a version cast to BCOptimization, so callers get the
 * typed object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ELDENIA.Arena.Logic;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;

namespace ELDENIA.Arena.UI.Visualization.Editors
{
    public class OptQuestEditor : EditorWindow
    {
        public const string EditorWindowID = "OptQuest";
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;

        public OptQuestEditor(EditorWindowsServiceProvider ewsp, BCOptimization obj) : base(ewsp, obj)
        {
            InitializeComponent();
        }

        new public BCOptimization DataObject
        {
            get { return (BCOptimization)base.DataObject; }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose and only when one exists,
        /// then lets the base release the window.
        /// </summary>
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
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(33, 47);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // OptQuestEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 517);
            this.Controls.Add(this.button1);
            this.Name = "OptQuestEditor";
            this.Text = EditorWindowID;
            this.ResumeLayout(false);
        }
    }
}
