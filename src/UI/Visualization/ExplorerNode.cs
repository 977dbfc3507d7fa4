/*
 * Pairs a tree node in an explorer view with the control that shows its content and a flag telling
 * whether that form is already displayed. All three start empty or false and are set by callers.
 */
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    public class ExplorerNode
    {
        #region Declarations
        protected TreeNode m_node;
        protected object m_nodeData;
        protected bool m_formDisplayed;
        #endregion

        #region Properties
        public TreeNode Node
        {
            get { return m_node; }
            set { m_node = value; }
        }

        /// <summary>
        /// Stored as an object but read back through a cast to Control.
        /// </summary>
        public Control NodeControl
        {
            get { return (Control)m_nodeData; }
            set { m_nodeData = value; }
        }

        public bool FormDisplayed
        {
            get { return m_formDisplayed; }
            set { m_formDisplayed = value; }
        }
        #endregion

        #region Constructors
        public ExplorerNode()
        {
            m_node = null;
            m_nodeData = null;
            m_formDisplayed = false;
        }
        #endregion
    }
}
