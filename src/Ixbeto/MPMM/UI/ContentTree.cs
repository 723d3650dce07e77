/*
 * Builds and edits the tree of pages. Each node is a ContentNode carrying its page record, and
 * addNode puts it under the node found for its ParentID, so a page whose parent has no node yet
 * becomes a root. The page commands (create, rename, delete, duplicate, import and drag move)
 * first check ContentController.Refuse or IsChangeable. They then save through DocumentController
 * or ContentController and update the affected nodes to match.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class ContentNode : TreeNode
    {
        /// <summary>
        /// The page record. Renames and drag moves update its Name, ParentID and SortOrder so it
        /// stays in step with what was saved.
        /// </summary>
        public DocumentBase NodeContent;

        public ContentNode(DocumentBase doc) : base(doc.Name)
        {
            NodeContent = doc;
        }
    }

    /// <summary>
    /// One root per visible methodology with its pages below. ContentSelected is raised only when
    /// the user picks a page (mouse or keyboard) or steps with NextPage/PreviousPage, never when
    /// code selects a node, since the main window selects nodes while it loads pages.
    /// </summary>
    public class ContentTree : TreeView
    {
        public event ContentSelectedEventHandler ContentSelected;
        /// <summary>
        /// Raised after DoDelete has removed the page from the store and from the tree.
        /// </summary>
        public event ContentSelectedEventHandler DeletePage;
        public bool AllowDragDrop;
        public bool ManageMode;
        public bool PagesEditable;
        public bool IsTrial;
        /// <summary>
        /// True only while base.OnKeyDown runs, so any selection made during it counts as a
        /// keyboard one.
        /// </summary>
        private bool _byKeyboard;
        private const string PageFilter = "HTML pages (*.htm;*.html)|*.htm;*.html";

        public ContentNode CurrentSelectedNode { get { return SelectedNode as ContentNode; } set { SelectedNode = value; } }
        /// <summary>
        /// Uses the same steps as NextPage and PreviousPage, so it tells whether a step exists.
        /// </summary>
        public bool CanGoNext { get { return SelectedNode != null && nextNode(SelectedNode) != null; } }
        public bool CanGoPrevious { get { return SelectedNode != null && previousNode(SelectedNode) != null; } }
        public bool IsTreeEmpty { get { return Nodes.Count == 0; } }

        public void LoadUpInitialNodes()
        {
            // Rebuilds the tree from scratch and skips hidden methodologies. Because addNode looks
            // up each parent's node, a page listed before its parent would become a root.
            Nodes.Clear();
            foreach (Methodology meth in MethodologyController.ListAll(true))
            {
                if (meth.IsHidden)
                    continue;
                foreach (DocumentBase doc in DocumentController.ListDocuments(meth.ID, true))
                    addNode(doc);
            }
        }

        /// <summary>
        /// Selects the page's node and opens the branches above it, without raising ContentSelected.
        /// </summary>
        public void ExpandToDocument(DocumentBase doc)
        {
            // A page with no node is ignored. EnsureVisible expands the ancestors and scrolls to
            // the node.
            ContentNode node = NodeController.Find(this, doc.ID);
            if (node != null)
            {
                SelectedNode = node;
                node.EnsureVisible();
            }
        }

        public void ExpandNodesForTrial(int methodologyID)
        {
            foreach (ContentNode root in Nodes)
            {
                if (root.NodeContent.MethodologyID == methodologyID)
                    root.ExpandAll();
            }
        }

        /// <summary>
        /// Needs CanGoNext to be true, since nextNode reads the children of SelectedNode and
        /// raiseSelected reads the node's page.
        /// </summary>
        public void NextPage()
        {
            selectAndOpen(nextNode(SelectedNode));
        }

        public void PreviousPage()
        {
            selectAndOpen(previousNode(SelectedNode));
        }

        /// <summary>
        /// Finds the pre-order successor: the first child, else the next sibling of the node or of
        /// its nearest ancestor that has one. With roots A (children A1, A2) and B, A2 goes to B,
        /// and the last node gives null.
        /// </summary>
        private static TreeNode nextNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
                return node.Nodes[0];
            while (node != null && node.NextNode == null)
                node = node.Parent;
            return node == null ? null : node.NextNode;
        }

        /// <summary>
        /// Finds the pre-order predecessor: the deepest last descendant of the previous sibling,
        /// else the parent. B goes to A2, A1 goes to A, and the first root gives null.
        /// </summary>
        private static TreeNode previousNode(TreeNode node)
        {
            TreeNode prev = node.PrevNode;
            if (prev == null)
                return node.Parent;
            while (prev.Nodes.Count > 0)
                prev = prev.LastNode;
            return prev;
        }

        private void selectAndOpen(TreeNode node)
        {
            // Selecting by code raises nothing, so the event is raised explicitly.
            SelectedNode = node;
            raiseSelected(node);
        }

        private void raiseSelected(TreeNode node)
        {
            // The only place ContentSelected is raised; the node is cast to ContentNode.
            if (ContentSelected != null)
                ContentSelected(new ContentSelectedEventArgs(((ContentNode)node).NodeContent));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Mono reports keyboard selections as TreeViewAction.Unknown.
            _byKeyboard = true;
            base.OnKeyDown(e);
            _byKeyboard = false;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (e.Action == TreeViewAction.ByKeyboard || _byKeyboard)
                raiseSelected(e.Node);
        }

        /// <summary>
        /// A click on a page's label opens it, even when the node was already selected (Mono
        /// selects the first node when the tree gets the focus).
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            // Responds to left clicks on the label only, not on the expand glyph or the empty part
            // of the row.
            if (e.Button == MouseButtons.Left && e.Node.Bounds.Contains(e.X, e.Y))
                raiseSelected(e.Node);
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            // With the setting on, expanding a root collapses every other root; expanding nodes
            // below a root does not.
            if (Settings.DisplayOneTreeviewBranch && e.Node.Parent == null)
            {
                foreach (TreeNode root in Nodes)
                {
                    if (root != e.Node)
                        root.Collapse();
                }
            }
        }

        public void DoCreatePage()
        {
            DocumentBase parent = GetSelectedDocument();
            if (parent == null || ContentController.Refuse(parent))
                return;
            // The new page goes under the selected one, in the same methodology, with an empty
            // summary and content. The label editor then opens so the user can name it.
            Document doc = DocumentController.CreateDocument("New Page", parent.ID, parent.MethodologyID, ContentType.ActivityPage, "", "");
            addAndOpen(doc);
            BeginRename();
        }

        public void BeginRename()
        {
            if (SelectedNode == null || ContentController.Refuse(GetSelectedDocument()))
                return;
            // Label editing is allowed just for this edit and is switched off again in
            // OnAfterLabelEdit.
            LabelEdit = true;
            SelectedNode.BeginEdit();
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            LabelEdit = false;
            // A null label (the edit was cancelled) leaves things as they were. A blank label is
            // refused and the old text is kept.
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                e.CancelEdit = true;
                return;
            }
            ContentNode node = (ContentNode)e.Node;
            // Going through ContentController returns the shown instance when the page is loaded,
            // so the view shows the new name after the save.
            Document doc = ContentController.GetDocument(node.NodeContent.ID);
            doc.Name = e.Label;
            ContentController.SaveDocument(doc);
            node.NodeContent.Name = e.Label;
        }

        public void DoDelete()
        {
            DocumentBase doc = GetSelectedDocument();
            if (doc == null || ContentController.Refuse(doc))
                return;
            if (MessageBox.Show("Delete the page \"" + doc.Name + "\" and the pages below it?", "Delete Page", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The node is removed before DeletePage is raised, and listeners get the record of the
            // removed page.
            RemoveDocument(doc, true);
            if (DeletePage != null)
                DeletePage(new ContentSelectedEventArgs(doc));
        }

        public void RemoveDocument(DocumentBase doc, bool deleteFromDB)
        {
            // With deleteFromDB false, only the node is removed. Its child nodes go with it either
            // way.
            if (deleteFromDB)
                DocumentController.DeleteDocument(doc.ID);
            ContentNode node = NodeController.Find(this, doc.ID);
            if (node != null)
                node.Remove();
        }

        /// <summary>
        /// Copies the selected page and its children beside it (under the same parent), after an
        /// optional warning.
        /// </summary>
        public void DoDuplication()
        {
            ContentNode node = CurrentSelectedNode;
            // A root cannot be duplicated. The copy goes under the parent, so it is the parent
            // that must be changeable.
            if (node == null || node.Parent == null || ContentController.Refuse(((ContentNode)node.Parent).NodeContent))
                return;
            // Ticking the box in the warning suppresses it under the key "Duplicate".
            if (!Settings.IsWarningSuppressed("Duplicate"))
            {
                OptionalWarning warning = new OptionalWarning("Duplicate Page", "The page \"" + node.NodeContent.Name + "\" and the pages below it will be copied.");
                if (warning.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                if (warning.DontShowAgain)
                    Settings.SuppressWarning("Duplicate");
            }
            Document doc = DocumentController.GetDocument(node.NodeContent.ID);
            addAndOpen(DocumentController.CopyDocument(doc, ((ContentNode)node.Parent).NodeContent, true, true, doc.MethodologyID));
        }

        /// <summary>
        /// The chosen .htm file becomes a page named after the file under the selected page; the
        /// images it names that lie beside it go to the new page's folder.
        /// </summary>
        public void DoImportPage()
        {
            DocumentBase parent = GetSelectedDocument();
            if (parent == null || ContentController.Refuse(parent))
                return;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = PageFilter;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            // The page name is the file name with its extension, such as "plan.htm", and the
            // file's text becomes the content.
            Document doc = DocumentController.CreateDocument(Path.GetFileName(dialog.FileName), parent.ID, parent.MethodologyID, ContentType.ActivityPage, "", File.ReadAllText(dialog.FileName));
            copyImages(doc, Path.GetDirectoryName(dialog.FileName), ContentController.PageFolder(doc));
            addAndOpen(doc);
        }

        /// <summary>
        /// Needs no Refuse check, since exporting leaves the page unchanged. The file name defaults
        /// to the page name, the file gets the content, and the images are copied beside it.
        /// </summary>
        public void DoExportPage()
        {
            DocumentBase selected = GetSelectedDocument();
            if (selected == null)
                return;
            Document doc = DocumentController.GetDocument(selected.ID);
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = PageFilter;
            dialog.FileName = doc.Name;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            File.WriteAllText(dialog.FileName, doc.Content);
            copyImages(doc, ContentController.PageFolder(doc), Path.GetDirectoryName(dialog.FileName));
        }

        private static void copyImages(DocumentBase doc, string fromFolder, string toFolder)
        {
            foreach (string name in DocumentImageController.ListNamesForDocument(doc))
            {
                string source = Path.Combine(fromFolder, name);
                string target = Path.Combine(toFolder, name);
                if (File.Exists(source))
                {
                    // Creates any missing folder, including a folder in an image name's own path.
                    // Missing source files are skipped and existing targets are overwritten.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target, true);
                }
            }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            // Only changeable pages can be dragged, and AllowDrop is switched on with the first
            // drag.
            if (AllowDragDrop && ContentController.IsChangeable(((ContentNode)e.Item).NodeContent))
            {
                AllowDrop = true;
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effect = dropTarget(e) == null ? DragDropEffects.None : DragDropEffects.Move;
        }

        /// <summary>
        /// The dragged page becomes the last child of the page it is dropped on.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            ContentNode target = dropTarget(e);
            if (target == null)
                return;
            ContentNode node = (ContentNode)e.Data.GetData(typeof(ContentNode));
            Document doc = ContentController.GetDocument(node.NodeContent.ID);
            doc.ParentID = target.NodeContent.ID;
            // The page goes after the target's last child: a last child with SortOrder 4 gives 5,
            // and no children gives 0.
            doc.SortOrder = target.Nodes.Count == 0 ? 0 : ((ContentNode)target.LastNode).NodeContent.SortOrder + 1;
            // Saved through ContentController, so a loaded page is updated in the shown instance.
            ContentController.SaveDocument(doc);
            node.NodeContent.ParentID = doc.ParentID;
            node.NodeContent.SortOrder = doc.SortOrder;
            // The node moves to the end of the target's children, matching the new SortOrder.
            node.Remove();
            target.Nodes.Add(node);
            SelectedNode = node;
        }

        /// <summary>
        /// A changeable page of the same methodology that is not the dragged page or below it.
        /// </summary>
        private ContentNode dropTarget(DragEventArgs e)
        {
            ContentNode node = (ContentNode)e.Data.GetData(typeof(ContentNode));
            ContentNode target = GetNodeAt(PointToClient(new Point(e.X, e.Y))) as ContentNode;
            if (node == null || target == null || target.NodeContent.MethodologyID != node.NodeContent.MethodologyID)
                return null;
            // Climbs from the target to the root, because dropping a page onto itself or a page
            // below it would make the page its own ancestor.
            for (TreeNode up = target; up != null; up = up.Parent)
            {
                if (up == node)
                    return null;
            }
            return ContentController.IsChangeable(target.NodeContent) ? target : null;
        }

        /// <summary>
        /// Adds the page (and any children it already has) under its parent's node and selects it.
        /// </summary>
        public void AddDocument(Document doc)
        {
            // The page's children are read from the store and added depth first. Selecting by code
            // raises nothing.
            ContentNode node = addNode(doc);
            addChildren(node);
            SelectedNode = node;
        }

        private ContentNode addNode(DocumentBase doc)
        {
            ContentNode parent = NodeController.Find(this, doc.ParentID);
            ContentNode node = new ContentNode(doc);
            if (parent == null)
                Nodes.Add(node);
            else
                parent.Nodes.Add(node);
            return node;
        }

        private static void addChildren(ContentNode node)
        {
            foreach (DocumentBase child in DocumentController.ListChildren(node.NodeContent.ID, true))
            {
                ContentNode childNode = new ContentNode(child);
                node.Nodes.Add(childNode);
                addChildren(childNode);
            }
        }

        private void addAndOpen(Document doc)
        {
            AddDocument(doc);
            raiseSelected(SelectedNode);
        }

        public void UpdateNodeIcon(Document doc)
        {
            // Sets the label and the record's name from doc. A page with no node is ignored.
            ContentNode node = NodeController.Find(this, doc.ID);
            if (node != null)
            {
                node.Text = doc.Name;
                node.NodeContent.Name = doc.Name;
            }
        }

        public DocumentBase GetSelectedDocument()
        {
            return CurrentSelectedNode == null ? null : CurrentSelectedNode.NodeContent;
        }
    }
}
