/*
 * A WinForms user control base whose load, refresh and row-select hooks are empty virtual methods.
 * It also centres grid column headers and finds the innermost focused child control.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public class ArenaOptControlBase : System.Windows.Forms.UserControl
    {
        protected string m_strCurRowName = "";
        public ArenaOptControlBase()
        {

            this.InitializeComponent();

        }
        public virtual void loadData(object data)
        {        
        }
        public virtual void RefreshControl()
        {
        }
        public virtual void SelectCurrentRow(string sName)
        {
        }
        protected void SetHeaderAlignment(DataGridViewColumn col)
        {
           col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
        /// <summary>
        /// Anything that is not a Control comes back unchanged. A Control comes back as its deepest
        /// focused descendant, or as itself if no child holds focus.
        /// </summary>
        public object FindActiveControlSetFocusedControl(object topCtrl)
        {
            Control cTopCtrl = topCtrl as Control;
            if (cTopCtrl != null)
            {
                cTopCtrl = FocusedControl (cTopCtrl);
                return (cTopCtrl);

            }

            return topCtrl;
        }
        public static System.Windows.Forms.Control FocusedControl(System.Windows.Forms.Control fromCtrl)
        {
            // Follows the first child whose ContainsFocus is true and recurses into it. When no
            // child contains focus, it returns the current control, which may not have focus
            // itself.
            foreach (Control fromCtrl_loopVariable in fromCtrl.Controls)
            {
                if (fromCtrl_loopVariable.ContainsFocus)
                    return FocusedControl(fromCtrl_loopVariable);
            }

            return fromCtrl;
            
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }

}
