using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace ELDENIA.Arena.UI.Visualization
{
    /// <summary>
    /// A collection that stores <see cref="UndoObjectClass"/> objects.
    /// </summary>
    /// <seealso cref="UndoObjectClass"/>
    public class UndoObjectCollection : CollectionBase
    {
        /// <summary>
        /// Maximum number of undo entries kept.
        /// </summary>
        private const int MAXUNDO = 10;
        protected ContextMenu m_undoContextMenu;
        /// <summary>
        /// The zero-based index of the <b>UndoObjectClass</b> to access.
        /// </summary>
        /// <param name="index">The zero-based index of the <b>UndoObjectClass</b> to access.</param>
        /// <returns> The <b>UndoObjectClass</b> at the specified index.</returns>
        protected UndoObjectClass this[int index]
        {
            get
            {
                // An index past the end gives null instead of an exception. A negative index still
                // goes on to List and throws.
                if (Count <= index)
                    return null;
                else
                    return ((UndoObjectClass)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Push an <b>object</b> onto the stack.
        /// </summary>
        /// <param name="obj">the <b>object</b> to push onto the stack.</param>
        /// <param name="action">the action performed on the object.</param>
        /// <remarks>This method puts the action and previous states of the object on the stack for use in an "undo".</remarks>
        /// <seealso cref="UndoObjectClass"/>
        /// <seealso cref="UndoObjectClass.UndoActionType"/>
        public void Push(object obj, UndoObjectClass.UndoActionType action)
        {
            string objName = null;
            UndoObjectClass undoObj = null;
            object copyObj = null;
            

            try
            {
                // An object of any other type still gets an entry with a null name and no copy.
                copyObj = null;
                // figure out what type of object is being modified and keep track of the changes
                if (obj is Constraint)
                {
                    if (action == UndoObjectClass.UndoActionType.UNDOMODIFY)
                    {
                        // Only a modify keeps a copy of the item as it is now. A delete keeps just
                        // the live object, because the item itself is what gets restored.
                        copyObj = new Constraint((Constraint) obj);
                    }
                    objName = ((Constraint) obj).Name;
                } // Constraint
                else if (obj is DecisionVariable)
                {
                    if (action == UndoObjectClass.UndoActionType.UNDOMODIFY)
                    {
                        copyObj = new DecisionVariable((DecisionVariable) obj);
                    }
                    objName = ((DecisionVariable) obj).Name;
                } // DecisionVariable
                else if (obj is List<DecisionVariable>)
                {
                    if (action == UndoObjectClass.UndoActionType.UNDOMODIFY)
                    {
                        copyObj = new List<DecisionVariable>();
                        // Only the first variable's name is used as the label, followed by ",...".
                        // An empty list leaves objName null, so the menu text ends after the
                        // action word.
                        foreach (DecisionVariable tmpDV in (List<DecisionVariable>)obj)
                        {
                            if (objName == null || objName.Length == 0)
                            {
                                objName = tmpDV.Name + ",...";
                            }
                            DecisionVariable aDV = new DecisionVariable(tmpDV);
                            ((List<DecisionVariable>)copyObj).Add(aDV);
                        }
                    }
                } // DecisionVariableArray
                else if (obj is Objective)
                {
                    if (action == UndoObjectClass.UndoActionType.UNDOMODIFY)
                    {
                        copyObj = new Objective((Objective) obj);
                    }
                    objName = ((Objective) obj).Name;
                } // Objective
                else if (obj is SuggestedSolution)
                {
                    if (action == UndoObjectClass.UndoActionType.UNDOMODIFY)
                    {
                        copyObj = new SuggestedSolution((SuggestedSolution)obj);
                    }
                    // Every suggested solution gets the same fixed label, so menu entries for
                    // different solutions can't be told apart.
                    objName = "Suggested Solution";
                } // Solution
                // create an undo object
                undoObj = new UndoObjectClass(objName, action, obj, copyObj);
                // push the object onto the stack
                List.Insert(0, undoObj);
                // Entries are inserted at index 0, so once the count passes MAXUNDO the oldest
                // entry sits at index MAXUNDO; removing there trims the stack back to ten.
                // Example: with ten entries, a push makes eleven and the entry at index 10 is
                // dropped.
                while (List.Count > MAXUNDO)
                {
                    List.RemoveAt(MAXUNDO);
                }
                UpdateContextMenus();
                return;
            } // Try
            catch (System.Exception ex)
            {
                // Any failure while copying or updating the menu is shown to the user and not
                // passed on. The entry may or may not have been added by then.
                OptQuestEx.ShowException(ex);
            }
        } // Push
        /// <summary>
        /// pop an item off the top of the stack.
        /// </summary>
        /// <param name="popCount">number of items to remove from the top of the stack.</param>
        /// <returns>the object on the top of the stack.</returns>
        public UndoObjectClass Pop(int popCount)
        {
            UndoObjectClass undoObj = null;
            int i = 0;
            try
            {
                // pop the object off the stack
                for (i = 1; i <= popCount - 1; i++)
                {
                    // Each removal is guarded, so asking for more entries than exist empties the
                    // stack and returns null instead of throwing.
                    if (Count > 0)
                    {
                        RemoveAt(0);
                    }
                }
                if (Count > 0)
                {
                    undoObj = (UndoObjectClass)this[0];
                    RemoveAt(0);
                }
                else
                {
                    undoObj = null;
                }
                UpdateContextMenus();
                return undoObj;
            } // Try
            catch (System.Exception ex)
            {
                // When an error is shown, entries already removed in this call stay removed, and
                // null is returned.
                OptQuestEx.ShowException(ex);
            }
            // Reached only after an exception has been shown.
            return null;

        } // Pop
        protected void UpdateContextMenus()
        {
            int numItems = 0;
            int mnuIndx = 0;
            // update the undo menu menu
            numItems = System.Math.Min(m_undoContextMenu.MenuItems.Count, this.Count);
            for (mnuIndx = 0; mnuIndx <= numItems - 1; mnuIndx++)
            {
                // Menu position i shows stack entry i, with the newest first. A click on item i
                // pairs with Pop(i + 1).
                m_undoContextMenu.MenuItems[mnuIndx].Text = UndoText(this[mnuIndx].UndoAction) + " " + this[mnuIndx].Name;
                m_undoContextMenu.MenuItems[mnuIndx].Visible = true;
            } // for
            for (mnuIndx = numItems; mnuIndx <= m_undoContextMenu.MenuItems.Count - 1; mnuIndx++)
            {
                m_undoContextMenu.MenuItems[mnuIndx].Visible = false;
            } // for
        } // UpdateContextMenus
        /// <summary>
        /// Gets the index in the collection of the specified <b>UndoObject</b>, if it exists in the collection.
        /// </summary>
        /// <param name="value">The <b>UndoObject</b> to locate in the collection.</param>
        /// <returns>The index in the collection of the specified <b>UndoObject</b>, if found; otherwise, -1</returns>
        protected int IndexOf(UndoObjectClass value)
        {
            return List.IndexOf(value);
        } // IndexOf
        /// <summary>
        /// Inserts an element into the <see cref="UndoObjectClass">UndoObjects</see> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The <see cref="UndoObjectClass">UndoObject</see> to insert.</param>
        /// <exception cref="ArgumentOutOfRangeException"><b>index</b> is outside the bounds of the collection.</exception>
        protected void Insert(int index, UndoObjectClass value)
        {
            List.Insert(index, value);
        } // Insert
        /// <summary>
        /// Removes the first occurrence of a specific <see cref="UndoObjectClass">UndoObject</see> from the collection.
        /// </summary>
        /// <param name="value">The <see cref="UndoObjectClass">UndoObject</see> to remove from the collection.</param>
        protected void Remove(UndoObjectClass value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// Determines whether the specified <b>UndoObject</b> is in the <b>UndoObjectCollection</b>.
        /// </summary> 
        /// <param name="value">The <b>UndoObject</b> to locate in the <b>UndoObjectCollection</b>.</param>
        /// <returns><b>true</b> if the <b>value</b> is found in the <b>UndoObjectCollection</b>; otherwise, <b>false</b>.</returns>
        protected bool Contains(UndoObjectClass value)
        {
            return List.Contains(value);
        } // Contains
        /// <summary>
        /// Performs additional custom processes when inserting a new value into the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert value.</param>
        /// <param name="value">The new value of the element at index.</param>
        protected override void OnInsert(int index, object value)
        {
            // The type must match exactly, so a subclass of UndoObjectClass is rejected even
            // though the message speaks of deriving.
            if (!value.GetType().Equals(typeof(UndoObjectClass)))
                throw new ArgumentException("value must derive from type UndoObject.", "value");
        } // OnInsert
        /// <summary>
        /// Performs additional custom processes before removing an element from the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which value can be found.</param>
        /// <param name="value">The value of the element to remove from index.</param>
        protected override void OnRemove(int index, object value)
        {
            if (!value.GetType().Equals(typeof(UndoObjectClass)))
                throw new ArgumentException("value must derive from type UndoObject.", "value");
        } // OnRemove
        /// <summary>
        /// Performs additional custom processes when setting a value in the collection.
        /// </summary>
        /// <param name="index">The zero-based index at which oldValue can be found.</param>
        /// <param name="oldValue">The old value of the element at index.</param>
        /// <param name="newValue">The new value of the element at index.</param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!newValue.GetType().Equals(typeof(UndoObjectClass)))
                throw new ArgumentException("newValue must derive from type UndoObject.", "newValue");
        } // OnSet
        /// <summary>
        /// Performs additional custom processes when validating a value.
        /// </summary>
        /// <param name="value">The object to validate.</param>
        protected override void OnValidate(object value)
        {
            // CollectionBase calls this before insert, set and remove, so a null value fails here
            // with a NullReferenceException from GetType instead of an ArgumentException.
            if (!value.GetType().Equals(typeof(UndoObjectClass)))
                throw new ArgumentException("value must derive from type UndoObject.", "value");
        } // OnValidate
        /// <summary>
        /// The menu is expected to come with its items already built. The collection never adds or
        /// removes items, so the menu's item count limits how many entries can be shown.
        /// </summary>
        public UndoObjectCollection(ContextMenu undoMenu)
        {
            this.m_undoContextMenu = undoMenu;
            int i = 0;
            // clear the visibility of undo menu items
            for (i = 0; i <= undoMenu.MenuItems.Count - 1; i++)
            {
                // All items start hidden, since the stack starts empty.
                undoMenu.MenuItems[i].Visible = false;
            } // for
        }
        /// <summary>
        /// Gives the action word shown before the item name in the menu. An unknown action gives an
        /// empty string.
        /// </summary>
        protected String UndoText(UndoObjectClass.UndoActionType action)
        {
            switch (action)
            {
                case UndoObjectClass.UndoActionType.NONE:
                    return "none";
                case UndoObjectClass.UndoActionType.UNDODELETE:
                    return "Delete";
                case UndoObjectClass.UndoActionType.UNDOMODIFY:
                    return "Modify";
                default :
                    return "";
            }
        }
    } // UndoObjectCollection
} // namespace
