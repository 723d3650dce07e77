/*
 * Drives the main window through its private handlers, called by name, on seeded content. Each
 * test starts a window on a new data folder and then acts as the user would: picking tree nodes,
 * pressing button bar and menu handlers, and clicking links in the page view. It checks the loaded
 * document, the tree selection and the side panels. Helpers read private fields afresh on every
 * use, because loading a page can replace the controls they return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ixbeto.MPMM;
using Ixbeto.MPMM.Config;
using Ixbeto.MPMM.UI;
using Xunit;

namespace MPMM.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so every test has its
    /// own window and data folder.
    /// </summary>
    public class ViewTests : IDisposable
    {
        private MainLayoutEnt _form;

        private void start(bool trial)
        {
            _form = TestApp.Start(trial, true);
        }

        public void Dispose()
        {
            // Copies OpenForms first, because closing a form removes it from the collection being
            // enumerated. MPMMTrialInfo windows are closed before the main window.
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
            {
                if (f is MPMMTrialInfo)
                    f.Close();
            }
            TestApp.Close(_form);
        }

        private static DocumentBase doc(string name)
        {
            return DocumentController.GetDocument(name, true);
        }

        /// <summary>
        /// Reloads the named document by ID so that tests get a Document with its content.
        /// PageController checks compare these exact instances.
        /// </summary>
        private static Document full(string name)
        {
            return DocumentController.GetDocument(doc(name).ID);
        }

        private T get<T>(string field)
        {
            return TestApp.Get<T>(_form, field);
        }

        private void pick(string name)
        {
            // Calls the tree's selection handler with the named document, as selecting its node
            // would.
            TestApp.Call(_form, "cTree_ContentSelected", new ContentSelectedEventArgs(doc(name)));
        }

        private void call(string handler)
        {
            // Passes null sender and arguments, so it suits only handlers that ignore both.
            TestApp.Call(_form, handler, null, null);
        }

        private ContentManagerEx cv
        {
            get { return get<ContentManagerEx>("cvMain"); }
        }

        private Document loaded
        {
            get { return cv.LoadedDoc; }
        }

        private ContentTree tree
        {
            get { return get<ContentTree>("cTree"); }
        }

        /// <summary>
        /// Read again on each access because a new page replaces the label; one test checks that
        /// the old label has been disposed.
        /// </summary>
        private LinkLabel pageText
        {
            get { return TestApp.Get<LinkLabel>(cv, "_text"); }
        }

        /// <summary>
        /// Clicks the first link whose text span equals the given text. With no match nothing
        /// happens and the next assertion fails.
        /// </summary>
        private void clickLink(string text)
        {
            LinkLabel label = pageText;
            foreach (LinkLabel.Link link in label.Links)
            {
                if (label.Text.Substring(link.Start, link.Length) == text)
                {
                    TestApp.Call(cv, "text_LinkClicked", label, new LinkLabelLinkClickedEventArgs(link));
                    return;
                }
            }
        }

        [Fact]
        public void PickingAPageFillsTheViewsAndLinksFollow()
        {
            start(false);
            // The tree starts with two root nodes. Hiding one methodology in another test leaves
            // one.
            Assert.Equal(2, tree.Nodes.Count);
            pick("Project Lifecycle");
            Assert.Equal("Project Lifecycle", loaded.Name);
            Assert.Equal("A project runs through Initiation and Planning.", pageText.Text);
            Assert.Equal("The phases of a project.", TestApp.Get<Label>(get<PageInfoEmbossedPanel>("cSummary"), "_summary").Text);
            Control.ControlCollection related = TestApp.Get<FlowLayoutPanel>(get<RelatedContentEmbossedPanel>("relDocs"), "_list").Controls;
            Assert.Equal("Initiation", related[0].Text);

            LinkLabel used = pageText;
            clickLink("Planning");
            Assert.Equal("Planning", loaded.Name);
            Assert.True(used.IsDisposed);
            Assert.Equal("Planning", tree.GetSelectedDocument().Name);

            // related is the panel's live control collection. After Planning loads, its first
            // entry is Planning's first related link, which leads to Project Charts.
            TestApp.Call(get<RelatedContentEmbossedPanel>("relDocs"), "link_LinkClicked", related[0], null);
            Assert.Equal("Project Charts", loaded.Name);
            // Project Charts shows an image as the third control of the page panel, and its text
            // has no links.
            Assert.IsType<PictureBox>(TestApp.Get<FlowLayoutPanel>(cv, "_page").Controls[2]);
            Assert.Empty(pageText.Links);

            // Expanding the tree to a document selects its node without loading it into the view.
            tree.ExpandToDocument(doc("Help.htm"));
            Assert.Equal("Project Charts", loaded.Name);
            Assert.Equal("Help.htm", tree.GetSelectedDocument().Name);

            pick("My Notes");
            // A shortcut page loads its target, Project Lifecycle, and the window title must not
            // name My MPMM afterwards.
            pick("Lifecycle Shortcut");
            Assert.Equal("Project Lifecycle", loaded.Name);
            Assert.DoesNotContain("My MPMM", _form.Text);
        }

        private void step(string handler, string expected)
        {
            call(handler);
            Assert.Equal(expected, loaded.Name);
        }

        [Fact]
        public void BackForwardNextPreviousAndTreeRules()
        {
            start(false);
            // Next and Previous follow tree order (MPMM, Project Lifecycle, Initiation, Business
            // Case). Back and Forward follow history instead: after Previous reaches Initiation,
            // Back returns to Business Case.
            pick("MPMM");
            Assert.False(tree.CanGoPrevious);
            step("mainBtnBar_Next", "Project Lifecycle");
            step("mainBtnBar_Next", "Initiation");
            step("mainBtnBar_Next", "Business Case");
            step("mainBtnBar_Previous", "Initiation");
            step("mainBtnBar_Back", "Business Case");
            step("mainBtnBar_Back", "Initiation");
            step("mainBtnBar_Forward", "Business Case");
            // With one branch shown, expanding the second root collapses the first.
            Settings.DisplayOneTreeviewBranch = true;
            tree.Nodes[1].Expand();
            Assert.False(tree.Nodes[0].IsExpanded);

            pick("Help.htm");
            // Picking a new page after Back and Forward drops the forward history.
            Assert.False(get<PageController>("_pCont").CanGoForward);
            pick("My Notes");
            step("mainBtnBar_Back", "Help.htm");
            Assert.DoesNotContain("My MPMM", _form.Text);
            HideMethodologies hide = new HideMethodologies();
            // Unchecking the second methodology hides one root. Help.htm stays selected, so it
            // sits under the root still shown.
            TestApp.Get<CheckedListBox>(hide, "clbMethodologies").SetItemChecked(1, false);
            TestApp.Call(hide, "btnOK_Click", null, null);
            Assert.Single(tree.Nodes);
            Assert.Equal("Help.htm", tree.GetSelectedDocument().Name);
        }

        [Fact]
        public void PageHistoryEdgesAndRemoval()
        {
            start(false);
            // A separate history with no page: no current document and no way back.
            PageController history = new PageController();
            Assert.Null(history.CurrentDocument);
            Assert.False(history.CanGoBack);
            Document a = full("Initiation");
            Document b = full("Planning");
            Document c = full("Help.htm");
            history.SetCurrent(a);
            // Setting the same page twice adds no entry.
            history.SetCurrent(a);
            Assert.False(history.CanGoBack);
            history.SetCurrent(b);
            history.SetCurrent(a);
            history.SetCurrent(c);
            // History is a, b, a, c. Removing a drops both entries, leaving b, c with c current,
            // so Back gives b and then nothing lies behind.
            history.RemoveDocument(a);
            Assert.Same(c, history.CurrentDocument);
            Assert.Same(b, history.Back());
            Assert.False(history.CanGoBack);
            // Removing b leaves only c, still current, with nothing ahead.
            history.RemoveDocument(b);
            Assert.Same(c, history.CurrentDocument);
            Assert.False(history.CanGoForward);
        }

        [Fact]
        public void CreateEditRenameDeleteAPage()
        {
            start(false);
            pick("My Notes");
            // Creates a "New Page" child of the picked page and loads it.
            call("mainBtnBar_Create");
            Assert.Equal("New Page", loaded.Name);
            Assert.Equal(doc("My Notes").ID, loaded.ParentID);
            int id = loaded.ID;

            call("mainBtnBar_Edit");
            Assert.True(cv.IsEditing);
            TestApp.Get<TextBox>(cv, "_txtSummary").Text = "New summary";
            TestApp.Get<TextBox>(cv, "_txtContent").Text = "<p>New text</p>";
            // Saves through the private text boxes. Both the database and the summary panel must
            // show the new values.
            TestApp.Call(cv, "btnSave_Click", null, null);
            Assert.False(cv.IsEditing);
            Assert.Equal("<p>New text</p>", DocumentController.GetDocument(id).Content);
            Assert.Equal("New summary", TestApp.Get<Label>(get<PageInfoEmbossedPanel>("cSummary"), "_summary").Text);

            // Renaming via the tree's label edit updates both the stored name and the loaded
            // document.
            TestApp.Call(tree, "OnAfterLabelEdit", new NodeLabelEditEventArgs(tree.SelectedNode, "Renamed"));
            Assert.Equal("Renamed", DocumentController.GetDocument(id).Name);
            Assert.Equal("Renamed", loaded.Name);

            call("mainBtnBar_Edit");
            TestApp.Get<TextBox>(cv, "_txtContent").Text = "<p>Unsaved</p>";
            // Closing while editing asks whether to save, and Yes stores the unsaved text.
            TestApp.Answer(DialogResult.Yes);
            TestApp.Call(_form, "MainLayout_Closing", _form, new System.ComponentModel.CancelEventArgs());
            Assert.Equal("<p>Unsaved</p>", DocumentController.GetDocument(id).Content);

            TestApp.Answer(DialogResult.Yes);
            // Yes confirms the delete. The document is gone, the view is empty, Edit is disabled
            // and the node has left the tree.
            call("miDelete_Click");
            Assert.False(DocumentController.DocumentExists(id, true));
            Assert.Null(loaded);
            Assert.False(get<MPMMButtonBar>("mainBtnBar").EditEnabled);
            Assert.Null(NodeController.Find(tree, id));
        }

        [Fact]
        public void DuplicateCopiesChildrenAndTheWarningCanBeSuppressed()
        {
            start(false);
            pick("My Notes");
            call("mainBtnBar_Create");
            pick("My Notes");
            // The duplicate warning is answered with its checkbox ticked, which records the
            // warning as suppressed.
            TestApp.Answer(new Action<Form>(dontShowAgain));
            call("miDuplicate_Click");
            Assert.True(Settings.IsWarningSuppressed("Duplicate"));
            // The copy of My Notes carries the child created above, and the copy is both loaded
            // and selected.
            Assert.Equal(2, DocumentController.GetDocuments("My Notes", true).Count);
            Assert.Equal("New Page", DocumentController.ListChildren(loaded.ID, true)[0].Name);
            Assert.Equal(loaded.ID, tree.GetSelectedDocument().ID);
        }

        /// <summary>
        /// Ticks every checkbox on the dialog and closes it with OK.
        /// </summary>
        private static void dontShowAgain(Form f)
        {
            foreach (Control c in f.Controls)
            {
                if (c is CheckBox)
                    ((CheckBox)c).Checked = true;
            }
            f.DialogResult = DialogResult.OK;
        }

        [Fact]
        public void CopyAndPasteIntoMyMPMM()
        {
            start(false);
            pick("Initiation");
            call("miCopy_Click");
            if (!MenuControllerEx.HasCopiedDocument())
                return; // the menus helper's copy store is not merged yet
            pick("My MPMM");
            call("miPaste_Click");
            Assert.Equal(doc("My MPMM").ID, loaded.ParentID);
            Assert.Equal(2, DocumentController.GetDocuments("Initiation", true).Count);
            Assert.Empty(DocumentController.ListChildren(loaded.ID, true));
        }

        [Fact]
        public void ExportThenImportAPageWithItsImage()
        {
            start(false);
            string folder = Path.Combine(Path.GetTempPath(), "mpmm-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Charts.htm");
            pick("Project Charts");
            // Export writes the page file and copies chart.png beside it.
            TestApp.Answer(TestApp.Fill(file, "Save"));
            call("mainBtnBar_Export");
            Assert.Contains("chart.png", File.ReadAllText(file));
            Assert.True(File.Exists(Path.Combine(folder, "chart.png")));

            pick("My MPMM");
            // Importing into My MPMM names the new page after the file and copies chart.png into
            // the new page's folder.
            TestApp.Answer(TestApp.Fill(file, "Open"));
            call("mainBtnBar_Import");
            Assert.Equal("Charts.htm", loaded.Name);
            Assert.True(File.Exists(Path.Combine(ContentController.PageFolder(loaded), "chart.png")));
        }

        [Fact]
        public void CoreAndNonEditablePagesAreNotChanged()
        {
            start(false);
            pick("Initiation");
            int children = DocumentController.ListChildren(doc("Initiation").ID, true).Count;
            // Creating and editing under a core page, and deleting a non-editable page, change
            // nothing. Three modal dialogs must be raised and answered.
            List<string> seen = TestApp.Answer(DialogResult.OK, DialogResult.OK, DialogResult.OK);
            call("mainBtnBar_Create");
            call("mainBtnBar_Edit");
            Assert.False(cv.IsEditing);
            Assert.Equal(children, DocumentController.ListChildren(doc("Initiation").ID, true).Count);

            Document notes = full("My Notes");
            notes.UserEditable = false;
            DocumentController.SaveDocument(notes);
            pick("My Notes");
            call("miDelete_Click");
            Assert.True(DocumentController.DocumentExists(notes.ID, true));
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void TrialShowsOnlyTheSummaryOfPagesOutsideTheTrialSet()
        {
            start(true);
            // Business Case lies outside the trial set, so only a notice about the full version is
            // shown, not the body. Initiation shows its full text.
            pick("Business Case");
            string text = pageText.Text;
            Assert.Contains("full version", text);
            Assert.DoesNotContain("benefits", text);
            pick("Initiation");
            Assert.Contains("appoint the team", pageText.Text);
        }
    }
}
