// Stand-in for the Qios DevSuite menu library (not served by any registry): a menu bar on a
// MenuStrip with the members MainLayoutEnt and MPMMMainMenuEx use. Layout and colour settings are
// applied where a MenuStrip can show them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Qios.DevSuite.Components
{
    public delegate void QMenuEventHandler(object sender, QMenuEventArgs e);

    public class QMenuEventArgs : EventArgs
    {
    }

    public enum QToolBarStyle
    {
        Normal,
        BevelGroup
    }

    public enum QColorStyle
    {
        Gradient,
        Solid
    }

    public struct QMargin
    {
        public int Left;
        public int Top;
        public int Bottom;
        public int Right;

        public QMargin(int left, int top, int bottom, int right)
        {
            Left = left;
            Top = top;
            Bottom = bottom;
            Right = right;
        }
    }

    public struct QPadding
    {
        public int Left;
        public int Top;
        public int Bottom;
        public int Right;

        public QPadding(int left, int top, int bottom, int right)
        {
            Left = left;
            Top = top;
            Bottom = bottom;
            Right = right;
        }
    }

    public struct QSpacing
    {
        public int Before;
        public int After;

        public QSpacing(int before, int after)
        {
            Before = before;
            After = after;
        }
    }

    /// <summary>
    /// A menu item whose click raises Activated with the item as sender.
    /// </summary>
    public class QMenuItem : ToolStripMenuItem
    {
        public event QMenuEventHandler Activated;

        public QMenuItem()
        {
        }

        public QMenuItem(string text) : base(text)
        {
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Activated != null)
                Activated(this, new QMenuEventArgs());
        }
    }

    public class QMenuConfiguration
    {
        public bool CanClose = true;
        public bool CanCustomize = true;
        public bool CanFloat = true;
        public bool CanMove = true;
        public bool ShowCustomizeBar = true;
        public int RoundedBevelCornerSize = 2;
        public bool IconsVisible = true;
        public QToolBarStyle ToolBarStyle = QToolBarStyle.Normal;
        public QMargin ItemMargin;
        public QPadding ItemPadding;
        public QSpacing ItemsSpacing;
    }

    public class QAppearance
    {
        public int BorderWidth = 1;
        public QColorStyle BackgroundStyle = QColorStyle.Gradient;
    }

    /// <summary>
    /// One colour per theme name; the menu shows the "Default" one.
    /// </summary>
    public class QColor
    {
        private System.Collections.Hashtable _colors = new System.Collections.Hashtable();

        public void SetColor(string themeName, Color color, bool raiseChanged)
        {
            _colors[themeName] = color;
        }

        public Color GetColor(string themeName)
        {
            return _colors.ContainsKey(themeName) ? (Color)_colors[themeName] : Color.Empty;
        }
    }

    public class QColorScheme
    {
        public bool InheritCurrentThemeFromGlobal = true;
        public QColor MainMenuBackground1 = new QColor();
        public QColor MainMenuBackground2 = new QColor();
        public QColor MainMenuBevel1 = new QColor();
        public QColor MenuBackground1 = new QColor();
        public QColor MenuBackground2 = new QColor();
    }

    /// <summary>
    /// The settings are read at EndInit and applied to the strip and its items.
    /// </summary>
    public class QMainMenu : MenuStrip, ISupportInitialize
    {
        private QMenuConfiguration _configuration = new QMenuConfiguration();
        private QMenuConfiguration _childMenuConfiguration = new QMenuConfiguration();
        private QAppearance _appearance = new QAppearance();
        private QAppearance _bevelAppearance = new QAppearance();
        private QColorScheme _colorScheme = new QColorScheme();
        private Guid _persistGuid = Guid.Empty;

        public QMenuConfiguration Configuration
        {
            get { return _configuration; }
        }

        public QMenuConfiguration ChildMenuConfiguration
        {
            get { return _childMenuConfiguration; }
        }

        public QAppearance Appearance
        {
            get { return _appearance; }
        }

        public QAppearance BevelAppearance
        {
            get { return _bevelAppearance; }
        }

        public QColorScheme ColorScheme
        {
            get { return _colorScheme; }
        }

        public Guid PersistGuid
        {
            get { return _persistGuid; }
            set { _persistGuid = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Applies the colour and spacing settings each time the bar is laid out, so values set
        /// after EndInit take effect too.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            Color back = _colorScheme.MainMenuBackground1.GetColor("Default");
            if (!back.IsEmpty)
                BackColor = back;
            Color menuBack = _colorScheme.MenuBackground1.GetColor("Default");
            QPadding p = _configuration.ItemPadding;
            QPadding cp = _childMenuConfiguration.ItemPadding;
            foreach (ToolStripItem item in Items)
            {
                item.Padding = new Padding(p.Left, p.Top, p.Right, p.Bottom);
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                    continue;
                if (!menuBack.IsEmpty)
                    menuItem.DropDown.BackColor = menuBack;
                ((ToolStripDropDownMenu)menuItem.DropDown).ShowImageMargin = _childMenuConfiguration.IconsVisible;
                foreach (ToolStripItem child in menuItem.DropDownItems)
                    child.Padding = new Padding(cp.Left, cp.Top, cp.Right, cp.Bottom);
            }
            base.OnLayout(e);
        }
    }
}
