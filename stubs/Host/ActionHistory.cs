// Stands in for the host's undo/redo history (ELDENIA.ADK.UI).
using System;
using System.Collections.Generic;

namespace ELDENIA.ADK.UI
{
    public enum ActionHistoryUpdateType { CLEAR, UNDO, REDO }

    public class ActionState { }

    /// <summary>Path of a history context below its root: a chain of segments.</summary>
    public class ActionHistoryPath
    {
        public ActionHistoryPath(string path) { Path = path; }
        public string Path { get; }
        public ActionHistoryPath Next { get; private set; }
        public void SetNext(ActionHistoryPath next) { Next = next; }
        public override string ToString() { return Next == null ? Path : Path + "/" + Next; }
    }

    public interface IActionHistoryContext
    {
        ActionHistory History { get; }
        bool IsHistoryEnabled { get; }
        ActionHistoryPath GetRootPath();
        object GetContextByRootPath(ActionHistoryPath path, string objName = null);
    }

    /// <summary>
    /// Runs each action at once and keeps it for undo and redo. Actions started while another action's step is
    /// running are part of that step and are not recorded on their own.
    /// </summary>
    public class ActionHistory
    {
        private readonly List<KeyValuePair<Func<ActionState, bool>, Func<ActionState, bool>>> m_actions =
            new List<KeyValuePair<Func<ActionState, bool>, Func<ActionState, bool>>>();
        private bool m_running;

        public event Action<ActionHistory, ActionHistoryUpdateType> Updated;

        public int Count { get { return m_actions.Count; } }
        /// <summary>Index of the last action done (not undone); -1 when none.</summary>
        public int LastDoneIndex { get; private set; } = -1;
        public bool CanUndo { get { return LastDoneIndex >= 0; } }
        public bool CanRedo { get { return LastDoneIndex < Count - 1; } }

        public bool DoAction(Func<ActionState, bool> doAction, Func<ActionState, bool> undoAction)
        {
            if (m_running)
                return doAction(new ActionState());
            bool done = Run(doAction);
            if (done)
            {
                m_actions.RemoveRange(LastDoneIndex + 1, Count - LastDoneIndex - 1);
                m_actions.Add(new KeyValuePair<Func<ActionState, bool>, Func<ActionState, bool>>(doAction, undoAction));
                LastDoneIndex = Count - 1;
            }
            return done;
        }

        public void Undo()
        {
            if (!CanUndo || m_running)
                return;
            Run(m_actions[LastDoneIndex].Value);
            LastDoneIndex--;
            Updated?.Invoke(this, ActionHistoryUpdateType.UNDO);
        }

        public void Redo()
        {
            if (!CanRedo || m_running)
                return;
            LastDoneIndex++;
            Run(m_actions[LastDoneIndex].Key);
            Updated?.Invoke(this, ActionHistoryUpdateType.REDO);
        }

        public void Clear()
        {
            m_actions.Clear();
            LastDoneIndex = -1;
            Updated?.Invoke(this, ActionHistoryUpdateType.CLEAR);
        }

        private bool Run(Func<ActionState, bool> step)
        {
            m_running = true;
            try { return step(new ActionState()); }
            finally { m_running = false; }
        }
    }
}
