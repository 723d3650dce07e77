/*
 * Edits a working list of the favourite entries parsed from Settings.UserFavourites. Remove, Move
 * Up and Move Down change that list and then rebuild the list box from it, selecting near the item
 * they changed. Only Accept formats the entries back into the setting, so nothing is saved before
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Removes and reorders the favourites; OK saves them to Settings, Cancel drops the changes.
    /// </summary>
    public class frmOrganizeFavourites : OKCancelForm
    {
        private List<string[]> _favourites;
        private ListBox lbFavourites;
        private Button btnRemove;
        private Button btnMoveUp;
        private Button btnMoveDown;

        public frmOrganizeFavourites()
        {
            InitializeComponent();
            _favourites = MenuControllerEx.ParseEntries(Settings.UserFavourites);
            fillList(-1);
        }

        private void InitializeComponent()
        {
            this.lbFavourites = new ListBox();
            this.btnRemove = new Button();
            this.btnMoveUp = new Button();
            this.btnMoveDown = new Button();
            this.SuspendLayout();
            this.lbFavourites.IntegralHeight = false;
            this.lbFavourites.Location = new System.Drawing.Point(12, 12);
            this.lbFavourites.Name = "lbFavourites";
            this.lbFavourites.Size = new System.Drawing.Size(280, 220);
            this.btnRemove.Location = new System.Drawing.Point(302, 12);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(80, 23);
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnMoveUp.Location = new System.Drawing.Point(302, 41);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(80, 23);
            this.btnMoveUp.Text = "Move Up";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            this.btnMoveDown.Location = new System.Drawing.Point(302, 70);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(80, 23);
            this.btnMoveDown.Text = "Move Down";
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            this.ClientSize = new System.Drawing.Size(394, 277);
            this.Controls.Add(this.lbFavourites);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnMoveDown);
            this.Name = "frmOrganizeFavourites";
            this.Text = "Organize Favourites";
            this.ResumeLayout(false);
        }

        private void fillList(int selectedIndex)
        {
            lbFavourites.Items.Clear();
            foreach (string[] entry in _favourites)
                lbFavourites.Items.Add(MenuControllerEx.EntryText(entry));
            // Clamps the selection to the last row. For example, with three entries, removing
            // index 2 calls fillList(2), which selects index 1. A value of -1 from the
            // constructor, or an empty list, leaves nothing selected.
            lbFavourites.SelectedIndex = Math.Min(selectedIndex, _favourites.Count - 1);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            int index = lbFavourites.SelectedIndex;
            if (index < 0)
                return;
            _favourites.RemoveAt(index);
            fillList(index);
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            move(-1);
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            move(1);
        }

        /// <summary>
        /// Moves the selected favourite by offset places when it stays within the list.
        /// </summary>
        private void move(int offset)
        {
            int index = lbFavourites.SelectedIndex;
            int newIndex = index + offset;
            // Moving up from index 0 gives -1, and moving down from the last row gives Count, so
            // both cases stop here.
            if (index < 0 || newIndex < 0 || newIndex >= _favourites.Count)
                return;
            string[] entry = _favourites[index];
            _favourites.RemoveAt(index);
            _favourites.Insert(newIndex, entry);
            fillList(newIndex);
        }

        protected override bool Accept()
        {
            Settings.UserFavourites = MenuControllerEx.FormatEntries(_favourites);
            return true;
        }
    }
}
