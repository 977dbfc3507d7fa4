// Stand-in for the host IDE's main window: document explorer, editor tree, toolbox, property grid, editors, task list, menus, status bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ELDENIA.ADK.UI;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Editors;
using ELDENIA.ADK.UI.Logging;
using ELDENIA.ADK.UI.Registration;
using ELDENIA.ADK.UI.Services;
using ELDENIA.ADK.UI.Services.DependencyProviders;
using ELDENIA.ADK.UI.States;
using ELDENIA.ADK.UI.ToolWindows;
using ELDENIA.Arena.Logic;
using ELDENIA.Arena.UI.Services.Visualization;
using ELDENIA.Arena.UI.Visualization;
using ELDENIA.Arena.UI.Visualization.Services;

namespace Shell
{
    public class MainForm : Form
    {
        private readonly EditorWindowsServiceProvider m_ewsp = EditorWindowsServiceProvider.Instance;
        private readonly CStateServiceProvider m_ssp = CStateServiceProvider.Instance;
        private readonly Dictionary<string, Tuple<ToolStripMenuItem, Func<bool>, Func<bool>>> m_menus = new Dictionary<string, Tuple<ToolStripMenuItem, Func<bool>, Func<bool>>>();
        private readonly MenuStrip m_menu = new MenuStrip();
        private readonly ToolStripStatusLabel m_mode = new ToolStripStatusLabel();
        private PGWBase m_pgw;
        private bool m_syncing, m_dirty;

        public readonly TreeView DocumentTree = new TreeView(), EditorTree = new TreeView();
        public readonly ListBox Toolbox = new ListBox(), TaskList = new ListBox();
        public readonly PropertyGrid Properties = new PropertyGrid();
        public readonly TabControl Editors = new TabControl();
        /// <summary>Asks where "Export OptQuest" writes (.opt: the selected problem, .xml: all); null cancels. Tests may replace it.</summary>
        public Func<string> AskExportFile = () =>
        {
            var dlg = new SaveFileDialog { Filter = "Optimization problem (*.opt)|*.opt|All problems (*.xml)|*.xml" };
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        };

        /// <summary>Asks which .opt file File/Import reads; null cancels. Tests may replace it.</summary>
        public Func<string> AskImportFile = () =>
        {
            var dlg = new OpenFileDialog { Filter = "Optimization problem (*.opt)|*.opt" };
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        };

        public MainForm()
        {
            ClientSize = new Size(1200, 800);
            var left = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 4, ColumnCount = 1 };
            foreach (float h in new float[] { 15, 35, 12, 38 })
                left.RowStyles.Add(new RowStyle(SizeType.Percent, h));
            left.Controls.Add(Box("Document", DocumentTree));
            left.Controls.Add(Box("Editor", EditorTree));
            left.Controls.Add(Box("Toolbox", Toolbox));
            left.Controls.Add(Box("Properties", Properties));
            var right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            right.Panel1.Controls.Add(Editors);
            right.Panel2.Controls.Add(Box("Task List", TaskList));
            var main = new SplitContainer { Dock = DockStyle.Fill };
            main.Panel1.Controls.Add(left);
            main.Panel2.Controls.Add(right);
            Controls.Add(main);
            Controls.Add(m_menu);
            Controls.Add(new StatusStrip { Items = { StatusBarServiceProvider.Instance.StatusPanel, m_mode } });
            MainMenuStrip = m_menu;
            main.SplitterDistance = 320;
            right.SplitterDistance = 620;
            Editors.Dock = DockStyle.Fill;
            Toolbox.IntegralHeight = TaskList.IntegralHeight = false;

            foreach (TreeView t in new[] { DocumentTree, EditorTree })
            {
                t.ImageList = GraphicsServiceProvider.Instance.Images;
                t.HideSelection = false;
                t.AllowDrop = t.LabelEdit = true;
                t.AfterSelect += (s, e) => { if (!m_syncing) Select(e.Node); };
                t.BeforeExpand += (s, e) => Expand(e.Node);
                t.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) { SelectNode(e.Node); ContextMenuFor(e.Node).Show(t, e.Location); } };
                t.KeyDown += (s, e) => { if (e.KeyCode == Keys.Delete && t.SelectedNode != null) DeleteNode(t.SelectedNode); };
                t.BeforeLabelEdit += (s, e) => e.CancelEdit = !(e.Node.Tag is BCExplorerRootBase && ((BCExplorerRootBase)e.Node.Tag).IsRenameEnabled);
                t.AfterLabelEdit += (s, e) => { if (e.Label != null) { e.CancelEdit = true; Rename(e.Node, e.Label); } };
                t.ItemDrag += (s, e) => { DragDropEffects eff; IDataObject data = DragData((TreeNode)e.Item, out eff); if (data != null) t.DoDragDrop(data, eff); };
                t.DragOver += (s, e) => e.Effect = DropEffect(NodeAt(t, e), e.Data) & e.AllowedEffect;
                t.DragDrop += (s, e) => Drop(NodeAt(t, e), e.Data, e.Effect);
            }
            DocumentTree.NodeMouseDoubleClick += (s, e) => OpenEditor(e.Node.Tag as BCExplorerBase);
            Toolbox.DoubleClick += (s, e) => { if (Toolbox.SelectedItem != null) UseToolboxItem((string)Toolbox.SelectedItem); };
            TaskList.DoubleClick += (s, e) => { if (TaskList.SelectedIndex >= 0) NavigateTask(TaskList.SelectedIndex); };
            Editors.SelectedIndexChanged += (s, e) => { if (Editors.SelectedTab != null) m_ewsp.ActiveEditorWindow = (EditorWindow)Editors.SelectedTab.Tag; };

            AddMenu("File/Save", Save, () => true);
            AddMenu("File/Import...", Import, () => !Running);
            AddMenu("File/Close", () => m_ewsp.ActiveEditorWindow.Close(), () => m_ewsp.ActiveEditorWindow != null);
            AddMenu("Edit/Undo", () => History.Undo(), () => History != null && History.CanUndo);
            AddMenu("Edit/Redo", () => History.Redo(), () => History != null && History.CanRedo);
            AddMenu("Run/Go", () => OptimizationServiceProvider.Instance.StartSimulationWithMenuHandler(this, EventArgs.Empty), () => m_ewsp.ActiveEditorWindow is OptimizationEditor && !Running);
            AddMenu("Run/End", () => OptimizationServiceProvider.Instance.StopSimulationWithMenuHandler(this, EventArgs.Empty), () => Running);
            AddMenu("Run/Check", CheckDesign, () => true);
            foreach (ServiceMethodItem i in Registry.MenuItems)
                AddMenu(i.Attribute.ID, () => i.Invoke(this, EventArgs.Empty), () => i.IsEnabled, () => i.IsVisible, i.Attribute.Text);

            m_ewsp.bcList.Clear();
            FillDocument();
            OnPackageMode();
            StatusBarServiceProvider.Instance.ResetStatus();
        }

        // F1 in the editor area asks the active editor for its help.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            EditorWindow ew = m_ewsp.ActiveEditorWindow;
            if (keyData == Keys.F1 && ew != null && ew.ContainsFocus)
                return ew.RequestHelp();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static Control Box(string title, Control c)
        {
            c.Dock = DockStyle.Fill;
            var box = new GroupBox { Text = title, Dock = DockStyle.Fill };
            box.Controls.Add(c);
            return box;
        }

        private static bool Running { get { return ModeServiceProvider.Instance.PackageMode == "Simulate"; } }

        private ActionHistory History { get { return (m_ewsp.ActiveEditorWindow as OptimizationEditor)?.History; } }

        private static bool Do(Action action)
        {
            try { action(); return true; }
            catch (Exception e) { CReports.ReportError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); return false; }
        }

        private static bool Check(Func<bool> f) { bool r = false; return Do(() => r = f == null || f()) && r; }

        private void Quiet(Action action)
        {
            bool was = m_syncing;
            m_syncing = true;
            try { action(); }
            finally { m_syncing = was; }
        }

        #region Menus
        private void AddMenu(string path, Action action, Func<bool> enabled, Func<bool> visible = null, string text = null)
        {
            string[] parts = path.Split('/');
            ToolStripMenuItem top = m_menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(m => m.Text == parts[0]);
            if (top == null)
            {
                m_menu.Items.Add(top = new ToolStripMenuItem(parts[0]));
                top.DropDownOpening += (s, e) => UpdateMenus();
            }
            var item = new ToolStripMenuItem(text ?? parts[1]);
            item.Click += (s, e) => { if (Do(action)) UpdateMenus(); };
            top.DropDownItems.Add(item);
            m_menus[path] = Tuple.Create(item, enabled, visible);
        }

        /// <summary>Enables the menu items from their rules and the plug-in's disabled menu paths.</summary>
        public void UpdateMenus()
        {
            foreach (var m in m_menus)
            {
                m.Value.Item1.Enabled = !Application_DisabledMenuItems.IsDisabled(m.Key) && Check(m.Value.Item2);
                m.Value.Item1.Visible = Check(m.Value.Item3);
            }
        }

        /// <summary>Clicks the main-menu item of the path ("Run/Go"); false when it is disabled or hidden.</summary>
        public bool InvokeMenu(string path)
        {
            UpdateMenus();
            ToolStripMenuItem item = m_menus[path].Item1;
            if (!item.Enabled || !Check(m_menus[path].Item3))
                return false;
            item.PerformClick();
            return true;
        }

        /// <summary>The context menu of a tree node: the registered service methods for its data type, then Rename and Delete.</summary>
        public ContextMenuStrip ContextMenuFor(TreeNode node)
        {
            var menu = new ContextMenuStrip();
            var bc = node.Tag as BCExplorerRootBase;
            if (bc == null)
                return menu;
            foreach (ServiceMethodItem i in Registry.GetContextMenuItems(bc.UnderlyingData.GetType().FullName))
            {
                if (!Check(() => i.IsVisible))
                    continue;
                var item = new ToolStripMenuItem(i.Attribute.Text) { Name = i.Attribute.ID, Enabled = Check(() => i.IsEnabled) };
                item.Click += (s, e) => Do(() => i.Invoke(node.TreeView, EventArgs.Empty));
                menu.Items.Add(item);
            }
            var rename = new ToolStripMenuItem("Rename") { Name = "Rename", Enabled = Check(() => bc.IsRenameEnabled) };
            rename.Click += (s, e) => node.BeginEdit();
            var delete = new ToolStripMenuItem("Delete") { Name = "Delete", Enabled = Check(() => bc.IsDeleteEnabled) };
            delete.Click += (s, e) => DeleteNode(node);
            menu.Items.AddRange(new ToolStripItem[] { rename, delete });
            return menu;
        }

        /// <summary>Selects the node and clicks its context-menu item of the given id; false when absent or disabled.</summary>
        public bool InvokeContextMenu(TreeNode node, string id)
        {
            SelectNode(node);
            ToolStripItem item = ContextMenuFor(node).Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Name == id);
            if (item == null || !item.Enabled)
                return false;
            item.PerformClick();
            return true;
        }
        #endregion

        #region Document and editors
        // The document explorer lists the optimizations; bcList keeps their business objects (editors open on these).
        private void FillDocument()
        {
            var old = m_ewsp.bcList.ToList();
            m_ewsp.bcList.Clear();
            m_ewsp.bcList.AddRange(((BCExplorerBase)CDataAccessServiceProvider.Instance.DocumentPort.DocumentRoot).GetChildren()
                .Select(bc => old.FirstOrDefault(o => o.ID == bc.ID) ?? bc));
            Quiet(() =>
            {
                DocumentTree.Nodes.Clear();
                foreach (BCExplorerBase bc in m_ewsp.bcList)
                    DocumentTree.Nodes.Add(NewNode(bc, DocumentTree));
            });
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            Text = "Shell - " + Path.GetFileName(CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName) + (m_dirty ? " *" : "");
        }

        /// <summary>Opens (or brings forward) the editor registered for the business object's data type.</summary>
        public EditorWindow OpenEditor(BCExplorerBase bc)
        {
            if (bc == null)
                return null;
            EditorWindow ew = m_ewsp.EditorWindows.FirstOrDefault(w => w.DataObject == bc);
            if (ew == null)
            {
                try { ew = Registry.CreateEditorWindow(bc); }
                catch (Exception e)
                {
                    foreach (EditorWindow stale in m_ewsp.EditorWindows.Where(w => w.DataObject == bc).ToList())
                    {
                        m_ewsp.EditorWindows.Remove(stale);
                        Do(stale.Dispose);
                    }
                    CReports.ReportError(e.InnerException ?? e);
                    return null;
                }
                if (ew == null)
                    return null;
                var page = new TabPage(ew.Text) { Tag = ew };
                ew.TopLevel = false;
                ew.FormBorderStyle = FormBorderStyle.None;
                ew.Dock = DockStyle.Fill;
                page.Controls.Add(ew);
                ew.DirtyChanged += (s, e) => page.Text = ew.Text + (ew.Dirty ? " *" : "");
                ew.FormClosed += (s, e) => Editors.TabPages.Remove(page);
                Editors.TabPages.Add(page);
                ew.Show();
            }
            m_ewsp.ActiveEditorWindow = ew;
            return ew;
        }

        /// <summary>Opens the editor of the optimization with the given name.</summary>
        public EditorWindow OpenEditor(string name)
        {
            return OpenEditor(m_ewsp.bcList.FirstOrDefault(b => b.Name == name));
        }

        // The active editor changed: bring its tab forward, build its tree and toolbox, select the root, re-evaluate the Run menu.
        internal void OnActiveEditor(EditorWindow ew)
        {
            TabPage page = Editors.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == ew);
            if (page != null)
                Editors.SelectedTab = page;
            Quiet(() => EditorTree.Nodes.Clear());
            Toolbox.Items.Clear();
            BCExplorerRootBase root = null;
            if (ew != null && ew.DataObject is BCExplorerRootBase)
                Do(() => root = ((BCExplorerRootBase)ew.DataObject).GetContextRoot());
            if (root != null)
            {
                TreeNode node = NewNode(root, EditorTree);
                Quiet(() => { EditorTree.Nodes.Add(node); node.Expand(); });
                Toolbox.Items.AddRange((root.GetToolboxGroups() ?? new ToolboxGroup[0]).SelectMany(g => g.Items).Select(i => (object)i.Name).ToArray());
                SelectNode(node);
            }
            else
                m_ssp.SetState(new Application_CurrentObject(null, EditorTree));
            m_ssp.SetState(new DisableToolbarItem_EditorWndChg());
            UpdateMenus();
        }

        // Document save: the open editors apply their changes, the listed optimizations cache their problems, the model file is written.
        private void Save()
        {
            foreach (EditorWindow ew in m_ewsp.EditorWindows.ToList())
                ew.ApplyChanges();
            m_ssp.SetState(new StateOptList { bcList = m_ewsp.bcList.ToList() });
            ArenaServiceProvider.Instance.SaveModel();
            m_dirty = false;
            UpdateTitle();
        }

        // File/Import: a new optimization of the model, listed and opened on the chosen .opt file.
        private void Import()
        {
            string file = AskImportFile();
            if (file == null)
                return;
            var doc = ArenaServiceProvider.Instance.Document;
            string name = Enumerable.Range(1, doc.Optimizations.Count + 1).Select(i => "Optimization " + i).First(n => doc.Optimizations.All(o => o.Name != n));
            string id = doc.AddOptimization(null, name).ID;
            FillDocument();
            var bc = (BCOptimization)m_ewsp.bcList.First(b => b.ID == id);
            bc.strFileName = file;
            bc.bImport = true;
            OpenEditor(bc);
        }

        // Design check: every open editor validates; the findings go to the task list.
        private void CheckDesign()
        {
            ValidationHelper.BeforeValidationInit();
            foreach (IProjectValidation v in m_ewsp.EditorWindows.OfType<IProjectValidation>().ToList())
                v.ValidateDesign(ProjectValidationScope.Project, ref ValidationHelper.LogItems);
            ValidationHelper.ShowLogItemsInTaskList(ValidationHelper.CounterOfErrors > 0);
            StatusBarServiceProvider.Instance.StatusPanel.Text = string.Format("Check: {0} error(s), {1} warning(s)", ValidationHelper.CounterOfErrors, ValidationHelper.CounterOfWarnings);
        }

        internal void ExportOptQuest()
        {
            var cur = m_ssp.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;
            string file = cur == null || cur.IsNone ? null : AskExportFile();
            // An open editor does the export: with none open, open the selected optimization's, as a double click does.
            if (file != null && m_ewsp.EditorWindows.Count == 0)
                OpenEditor(cur.Value as BCExplorerBase);
            if (file != null)
                m_ssp.SetState(new StateNodeOpt { bExport = true, bFile = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase), sFile = file, sID = cur.Value.ID, bcList = m_ewsp.bcList.ToArray() });
        }

        internal void OnObjectModified(BCBase bc)
        {
            m_dirty = true;
            UpdateTitle();
            RefreshNames();
        }

        internal void OnPackageMode()
        {
            m_mode.Text = ModeServiceProvider.Instance.PackageMode;
            CDataAccessServiceProvider.Instance.DocumentPort.DocumentEditMode = m_mode.Text == "Simulate" ? DocumentEditMode.ReadOnly : DocumentEditMode.Edit;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (EditorWindow ew in m_ewsp.EditorWindows.ToList())
                ew.Close();
            e.Cancel = m_ewsp.EditorWindows.Count > 0;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (Starter.Current == this)
                Starter.Current = null;
            base.OnFormClosed(e);
        }
        #endregion

        #region Trees
        // A node shows its render class; a node whose business object has children gets a placeholder holding them until expanded.
        private TreeNode NewNode(BCExplorerBase bc, TreeView tree)
        {
            var node = new TreeNode(NodeText(bc, tree)) { Tag = bc };
            node.ImageKey = node.SelectedImageKey = (bc as BCExplorerRootBase)?.GetRenderClass(tree, IconDisplayFormat.Small, true).IconKey ?? bc.IconKey;
            SetChildren(node, bc.GetChildren(), tree);
            return node;
        }

        private static string NodeText(BCExplorerBase bc, TreeView tree)
        {
            return (bc as BCExplorerRootBase)?.GetRenderClass(tree, IconDisplayFormat.Small, true).Text ?? bc.Name;
        }

        // Replaces the node's children; nodes that were expanded stay expanded.
        private void SetChildren(TreeNode node, BCExplorerBase[] children, TreeView tree)
        {
            var open = new HashSet<string>(AllNodes(node.Nodes).Where(n => n.IsExpanded && n.Tag is BCBase).Select(n => ((BCBase)n.Tag).ID));
            Quiet(() =>
            {
                node.Nodes.Clear();
                if (children == null || children.Length == 0)
                    return;
                if (!node.IsExpanded)
                    node.Nodes.Add(new TreeNode("...") { Tag = children });
                else
                    foreach (BCExplorerBase child in children)
                        node.Nodes.Add(NewNode(child, tree));
                Reopen(node.Nodes, open);
            });
        }

        private static void Reopen(TreeNodeCollection nodes, HashSet<string> open)
        {
            foreach (TreeNode n in nodes.Cast<TreeNode>().Where(n => n.Tag is BCBase && open.Contains(((BCBase)n.Tag).ID)).ToList())
            {
                n.Expand();
                Reopen(n.Nodes, open);
            }
        }

        private void Expand(TreeNode node)
        {
            var children = node.Nodes.Count == 1 ? node.Nodes[0].Tag as BCExplorerBase[] : null;
            if (children != null)
                Quiet(() =>
                {
                    node.Nodes.Clear();
                    foreach (BCExplorerBase child in children)
                        node.Nodes.Add(NewNode(child, node.TreeView));
                });
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in AllNodes(n.Nodes))
                    yield return c;
            }
        }

        private TreeNode FindNode(string id)
        {
            return AllNodes(EditorTree.Nodes).Concat(AllNodes(DocumentTree.Nodes)).FirstOrDefault(n => n.Tag is BCBase && ((BCBase)n.Tag).ID == id);
        }

        /// <summary>
        /// The editor-tree node reached from the root through the given node texts (no names: the root), expanding on the way;
        /// null when there is none.
        /// </summary>
        public TreeNode EditorNode(params string[] names)
        {
            TreeNode node = EditorTree.Nodes.Count > 0 ? EditorTree.Nodes[0] : null;
            foreach (string name in names)
            {
                if (node == null)
                    return null;
                Quiet(node.Expand);
                node = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == name);
            }
            return node;
        }

        /// <summary>Selects the node as a user click does (the plug-in loads its panel and makes it current).</summary>
        public void SelectNode(TreeNode node)
        {
            if (node.TreeView.SelectedNode == node)
                Select(node);
            else
                node.TreeView.SelectedNode = node;
        }

        private void Select(TreeNode node)
        {
            var bc = node.Tag as BCExplorerRootBase;
            TreeView tree = node.TreeView;
            bool focused = tree.Focused;
            if (bc != null)
                Do(() => bc.GetRenderClass(tree, IconDisplayFormat.Small, true).OnSelect());
            // The tree keeps the focus of a click on its node, so its Delete key acts on that node.
            if (focused)
                tree.Focus();
        }

        /// <summary>Selects the node of a new object (ToolbarItem_Refresh), as a click on it does.</summary>
        internal void Reveal(string id)
        {
            if (id == null)
                return;
            TreeNode lazy = AllNodes(EditorTree.Nodes).FirstOrDefault(n => n.Tag is BCExplorerBase[] && ((BCExplorerBase[])n.Tag).Any(b => b.ID == id));
            lazy?.Parent.Expand();
            TreeNode node = FindNode(id);
            if (node != null)
                SelectNode(node);
        }

        /// <summary>Moves the highlight to the node of the object (no selection of its own); its business object becomes the node's.</summary>
        internal void Highlight(string id, BCBase bc = null)
        {
            TreeNode node = id == null ? null : FindNode(id);
            if (node == null)
                return;
            if (bc is BCExplorerBase)
                node.Tag = bc;
            Quiet(() => node.TreeView.SelectedNode = node);
        }

        internal void OnCurrentObject(Application_CurrentObject cur)
        {
            if (m_pgw != null)
                m_pgw.ContentRefreshed -= OnPropertiesRefreshed;
            IPropertyEditor pe = null;
            if (cur.Value is BCExplorerRootBase)
                Do(() => pe = ((BCExplorerRootBase)cur.Value).PropertyEditor);
            m_pgw = pe as PGWBase;
            if (m_pgw != null)
                m_pgw.ContentRefreshed += OnPropertiesRefreshed;
            // The same object made current again (after an edit in a grid) shows its new values.
            if (Properties.SelectedObject == pe)
                Properties.Refresh();
            else
                Properties.SelectedObject = pe;
            if (!cur.IsNone && cur.Sender != EditorTree && cur.Sender != DocumentTree)
                Highlight(cur.Value.ID, cur.Value);
            UpdateMenus();
        }

        private void OnPropertiesRefreshed(object sender, EventArgs e) { Properties.Refresh(); }

        /// <summary>Sets a row of the property grid as the user's edit does (text is converted by the row's converter).</summary>
        public void SetProperty(string name, object value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(Properties.SelectedObject)[name];
            if (value is string && pd.PropertyType != typeof(string))
                value = pd.Converter.ConvertFromString((string)value);
            pd.SetValue(Properties.SelectedObject, value);
            Properties.Refresh();
        }

        /// <summary>Opens the row's editor dialog as its "..." button does and sets the value it returns.</summary>
        public void EditProperty(string name)
        {
            GridItem item = Properties.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            item = GridItems(item).First(g => g.PropertyDescriptor != null && g.PropertyDescriptor.Name == name);
            var editor = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            object value = editor.EditValue((ITypeDescriptorContext)item, new EditorService(this), item.Value);
            if (!Equals(value, item.Value))
                item.PropertyDescriptor.SetValue(Properties.SelectedObject, value);
            Properties.Refresh();
        }

        private static IEnumerable<GridItem> GridItems(GridItem item)
        {
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(GridItems));
        }

        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Form m_owner;
            public EditorService(Form owner) { m_owner = owner; }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(m_owner); }
            /// <summary>
            /// In this stub, DropDownControl returns at once without showing the control, and
            /// CloseDropDown does nothing. The Windows Forms property grid's own editor service
            /// instead shows the control in a drop-down under the row and does not return until the
            /// drop-down closes.
            /// </summary>
            public void DropDownControl(Control control) { }
            public void CloseDropDown() { }
        }

        // A folder's children changed: reload them (the folder object posted becomes the node's).
        internal void Reload(BCBase folder)
        {
            TreeNode node = FindNode(folder.ID);
            if (node == null || !(folder is BCExplorerBase))
                return;
            node.Tag = folder;
            SetChildren(node, ((BCExplorerBase)folder).GetChildren(), node.TreeView);
            var cur = m_ssp.GetState(typeof(Application_CurrentObject)) as Application_CurrentObject;
            if (cur != null && !cur.IsNone)
                Highlight(cur.Value.ID);
        }

        internal void RefreshNames()
        {
            foreach (TreeView t in new[] { DocumentTree, EditorTree })
                foreach (TreeNode n in AllNodes(t.Nodes).Where(n => n.Tag is BCExplorerBase).ToList())
                    Do(() => n.Text = NodeText((BCExplorerBase)n.Tag, t));
        }

        private void Rename(TreeNode node, string name)
        {
            var bc = (BCExplorerRootBase)node.Tag;
            if (Check(() => bc.Rename(new RenameInfo { NewName = name })))
                m_ssp.SetState(new DataAccess_ObjectModified(bc, ModificationType.Modify));
        }

        /// <summary>Deletes the node's object as the explorer's Delete does; false when not allowed.</summary>
        public bool DeleteNode(TreeNode node)
        {
            var bc = node.Tag as BCExplorerRootBase;
            var info = new DeleteInfo();
            TreeView tree = node.TreeView;
            if (bc == null || !Check(() => bc.IsDeleteEnabled) || !Check(() => bc.Delete(info)))
                return false;
            Quiet(node.Remove);
            foreach (BCExplorerBase r in info.RefreshList ?? new BCExplorerBase[0])
                if (r is BCVisualization)
                    FillDocument();
                else
                    Reload(r);
            m_ssp.SetState(new DataAccess_ObjectModified(bc, ModificationType.Delete));
            // The node the tree now selects becomes current, as a click on it does.
            if (tree.SelectedNode != null)
                SelectNode(tree.SelectedNode);
            return true;
        }

        private static TreeNode NodeAt(TreeView t, DragEventArgs e) { return t.GetNodeAt(t.PointToClient(new Point(e.X, e.Y))); }

        /// <summary>What dragging the node carries (null when it cannot be dragged).</summary>
        public IDataObject DragData(TreeNode node, out DragDropEffects effects)
        {
            var source = node.Tag as IDataSourceItem;
            DragDropEffects allowed = DragDropEffects.None;
            DataItem item = null;
            bool ok = source != null && Check(() => (allowed = source.GetSourceEffects()) != DragDropEffects.None) && Do(() => item = source.CreateDataItem());
            effects = allowed;
            return ok ? DtoHelper.CreateDataObject(new[] { item }) : null;
        }

        /// <summary>What a drop on the node would do: the target's own answer, or a problem copy between two optimizations.</summary>
        public DragDropEffects DropEffect(TreeNode target, IDataObject data)
        {
            var effects = DragDropEffects.None;
            if (target != null && target.Tag is IDataTargetItem)
                Do(() => effects = ((IDataTargetItem)target.Tag).GetTargetEffects(data));
            else if (target != null && target.Tag is BCOptimization)
            {
                DataItem[] items = DtoHelper.DataItemsFromDataObject(data);
                if (items != null && items.Length == 1 && items[0].DataType == DataItemType.ModelObject && items[0].DataID != ((BCBase)target.Tag).ID)
                    effects = DragDropEffects.Copy;
            }
            return effects;
        }

        public void Drop(TreeNode target, IDataObject data, DragDropEffects effect)
        {
            if (target == null || effect == DragDropEffects.None)
                return;
            if (target.Tag is IDataTargetItem)
                Do(() => ((IDataTargetItem)target.Tag).TransferData(new TransferDataDTArgs(data, effect)));
            else
                m_ssp.SetState(new StateNodeOpt { sFile = DtoHelper.DataItemsFromDataObject(data)[0].DataID, sID = ((BCBase)target.Tag).ID, bcList = m_ewsp.bcList.ToArray() });
        }

        /// <summary>Drags one node onto another as the mouse does; false when the drag or the drop is refused.</summary>
        public bool DragNode(TreeNode source, TreeNode target)
        {
            DragDropEffects allowed;
            IDataObject data = DragData(source, out allowed);
            DragDropEffects effect = data == null ? DragDropEffects.None : DropEffect(target, data) & allowed;
            Drop(target, data, effect);
            return effect != DragDropEffects.None;
        }
        #endregion

        #region Toolbox and task list
        /// <summary>Uses an item the toolbox lists on the active optimization, as a double click does; returns what the add hands back (empty for an unlisted item).</summary>
        public string UseToolboxItem(string name)
        {
            if (!Toolbox.Items.Contains(name))
                return "";
            var state = new OptToolbox_OptItem { Value = m_ewsp.ActiveEditorWindow?.DataObject, sItem = name };
            m_ssp.SetState(state);
            return state.sNewID;
        }

        internal void ShowTasks(bool activate)
        {
            TaskList.Items.Clear();
            TaskList.Items.AddRange(TaskListToolWindow.Instance.Items.Cast<object>().ToArray());
            if (activate)
                TaskList.Focus();
        }

        /// <summary>Navigates to the object of a task-list item (its editor, then its node).</summary>
        public bool NavigateTask(int index)
        {
            bool done = false;
            Do(() => done = TaskListToolWindow.Instance.Navigate((TaskListItemBase)TaskList.Items[index]));
            return done;
        }
        #endregion
    }
}
