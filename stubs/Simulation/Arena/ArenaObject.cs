// Stands in for the simulation runtime's application object (ArenaObject) and its enums.
using System.Collections.Generic;

namespace Arena
{
    public enum smStateType { smStateInit, smStateInitializing, smStateRunningNoGraphics, smStateReady, smStateBusy, smStateRunEnding, smStateRunEnded, smStateRunFailed, smStateEnded, smStateStarting, smStateStartError, smStateChecking, smStateInitError }
    public enum smGoType { FastForward }
    public enum smEventFilterOption { smEventFilterRemove }
    public delegate void StatusNotificationHandler(int nType, int nInfo, string sText);

    public class ArenaObject
    {
        private readonly HashSet<int> m_removed = new HashSet<int>();

        public event StatusNotificationHandler StatusNotification;
        public List<IModel> Models { get; } = new List<IModel>();
        public IModel ActiveModel { get; internal set; }
        public int Version { get { return 1; } }
        // The stand-in carries no optimizer licence, so the plug-in runs in its demo mode.
        public bool HasOptQuestLicense { get { return false; } }

        public void EventFilter(smEventFilterOption option, int dispid)
        {
            m_removed.Add(dispid);
        }

        /// <summary>Opens a model file (see Model) as the only, active model.</summary>
        public Model OpenModel(string path)
        {
            Model model = new Model(this, path);
            Models.Clear();
            Models.Add(model);
            ActiveModel = model;
            return model;
        }

        internal void Notify(int nInfo)
        {
            if (!m_removed.Contains(nInfo) && StatusNotification != null)
                StatusNotification(100, nInfo, "");
        }
    }
}
