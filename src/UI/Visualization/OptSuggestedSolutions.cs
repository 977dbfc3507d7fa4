/*
 * Holds the data types for suggested optimization solutions. SuggestedValue pairs a variable ID
 * with a numeric value and tracks whether that value changed. UndoObjectClass records one undoable
 * action as a name, an action kind, the affected object and an optional snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using SIMAN2Nodes = System.Collections.Generic.KeyValuePair<System.Int64, System.Collections.Generic.List<System.Int64>>;
using CONTROL2VARIABLES = System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<System.Int64>>;









namespace ELDENIA.Arena.UI.Visualization
{
    [Serializable]
    public class SuggestedValue
    {
        #region Members
        protected long m_varID;
        protected double m_value;
        protected bool m_modified;
        #endregion

        #region Properties
        public long VarID
        {
            get
            {
                return m_varID;
            }
            set
            {
                m_varID = value;
            }
        }
        public double Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // Modified is raised only when the value actually differs, so reassigning the same
                // number keeps it false; NaN never equals itself, so assigning NaN always sets it.
                if (m_value != value)
                {
                    m_value = value;
                    m_modified = true;
                }
            }
        }
        /// <summary>
        /// Not serialized; because XmlSerializer assigns Value through its setter, a deserialized
        /// value other than negative infinity comes back with Modified set to true.
        /// </summary>
        [XmlIgnore]
        public bool Modified
        {
            get
            {
                return m_modified;
            }
            set
            {
                m_modified = value;
            }
        }
        #endregion

        #region ctor/decor, and other common methods
        /// <summary>
        /// Starts with VarID -1, Value at negative infinity and Modified false.
        /// </summary>
        public SuggestedValue()
        {
            m_varID = -1;
            m_value = double.NegativeInfinity;
            m_modified = false;
        }
        /// <summary>
        /// Copies the Modified flag as well, so a copy of a changed value is also marked changed; a
        /// null original throws.
        /// </summary>
        public SuggestedValue(SuggestedValue original)
        {
            m_varID = original.VarID;
            m_value = original.Value;
            m_modified = original.Modified;
        }
        #endregion
    }

    public class UndoObjectClass
    {
        public enum UndoActionType { NONE = 0, UNDODELETE, UNDOMODIFY }
        private UndoActionType _undoAction;
        private string _name;
        private object _undoObject;
        private object _snapshot;
        

        public UndoObjectClass()
        {
            _undoAction = UndoActionType.NONE;
            _undoObject = null;
            _snapshot = null;
        }

        /// <summary>
        /// Snapshot is optional and defaults to null; the parameterless constructor leaves Name
        /// null.
        /// </summary>
        public UndoObjectClass(string name, UndoActionType action, object obj, object snapshot = null)
        {
            _name = name;
            _undoAction = action;
            _undoObject = obj;
            _snapshot = snapshot;
        }


        public UndoActionType UndoAction
        {
            get { return _undoAction; }
            set { _undoAction = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public object UndoObject
        {
            get { return _undoObject; }
            set { _undoObject = value; }
        }

        public object Snapshot
        {
            get { return _snapshot; }
            set { _snapshot = value; }
        }

    }
}
