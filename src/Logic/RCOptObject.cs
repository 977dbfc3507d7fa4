using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.RenderClasses;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.States;
using ELDENIA.Arena.UI.Visualization;

namespace ELDENIA.Arena.Logic
{
    /// <summary>
    /// Render class of the optimization nodes: label bc.Name, icon bc.IconKey. Selecting the node in
    /// an explorer sets its Selected, which loads its panel in the optimization editor, and then
    /// posts it as the current object.
    /// </summary>
    public class RCOptObject : RCBase
    {
        public RCOptObject(BCOptObjectBase bc, IconDisplayFormat iconFormat, bool updateImmediately, object sender)
            : base(bc, iconFormat, updateImmediately, sender)
        {
        }

        public override void OnSelect()
        {
            // A node the plug-in itself has just made current (posted with the editor as sender)
            // is only being highlighted by the explorer; its panel is already loaded.
            Application_CurrentObject cur = CStateServiceProvider.Instance.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;
            if (cur != null && !cur.IsNone && cur.Sender is OptimizationEditor && cur.Value.ID == BC.ID)
                return;
            ((BCOptObjectBase)BC).Selected = true;
            base.OnSelect();
        }
    }
}
