// Stand-ins for the third-party editor controls (DevExpress editors and tree list), which no
// registry here serves: thin subclasses of Windows Forms controls with the members the designer
// files use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public AppearanceObject()
        {
            this.Options = new AppearanceOptions();
        }

        public Color BackColor { get; set; }

        public AppearanceOptions Options { get; private set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
            this.Key = key;
        }

        public Keys Key { get; private set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        MiddleCenter
    }

    /// <summary>A text box; EditValueChanged follows TextChanged.</summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            this.Properties = new RepositoryItemTextEdit(this);
            this.TextChanged += (s, e) =>
            {
                if (this.EditValueChanged != null)
                {
                    this.EditValueChanged(this, e);
                }
            };
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemTextEdit Properties { get; private set; }
    }

    /// <summary>A text box with editor buttons on its right; clicking one raises ButtonClick.</summary>
    public class ComboBoxEdit : TextEdit
    {
        public event ButtonPressedEventHandler ButtonClick;

        internal void OnButtonClick(EditorButton button)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(this, new ButtonPressedEventArgs(button));
            }
        }
    }

    /// <summary>The editor's settings; EndInit applies them to the editor.</summary>
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextEdit owner;

        public RepositoryItemTextEdit(TextEdit owner)
        {
            this.owner = owner;
            this.Appearance = new AppearanceObject();
            this.Buttons = new List<EditorButton>();
        }

        public AppearanceObject Appearance { get; private set; }

        public bool ReadOnly { get; set; }

        public List<EditorButton> Buttons { get; private set; }

        public void BeginInit()
        {
        }

        /// <summary>
        /// The editor takes ReadOnly, the back color and the buttons only here, and only once.
        /// Later changes to these settings never reach it, whereas DevExpress applies changes made
        /// through Properties to the editor at once.
        /// </summary>
        public void EndInit()
        {
            this.owner.ReadOnly = this.ReadOnly;
            if (this.Appearance.Options.UseBackColor)
            {
                this.owner.BackColor = this.Appearance.BackColor;
            }

            foreach (var editorButton in this.Buttons)
            {
                // Every button gets the same 60-pixel slot at the right edge, so a second button
                // lies on top of the first. DevExpress places editor buttons side by side.
                var button = new Button
                {
                    Text = editorButton.Caption,
                    Bounds = new Rectangle(this.owner.Width - 60, 0, 60, this.owner.Height),
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    Font = new Font(this.owner.Font.FontFamily, 6.75f),
                    Cursor = Cursors.Default
                };
                var current = editorButton;
                button.Click += (s, e) => ((ComboBoxEdit)this.owner).OnButtonClick(current);
                this.owner.Controls.Add(button);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            DevExpress.XtraEditors.ImageLocation imageLocation, Image image, KeyShortcut shortcut,
            SerializableAppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
        {
            // Only the caption is kept. Kind, width, enabled, visible, image, shortcut and tool
            // tip are dropped here, while DevExpress applies them to the button it shows.
            this.Caption = caption;
        }

        public string Caption { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            this.Button = button;
        }

        public EditorButton Button { get; private set; }
    }
}

namespace DevExpress.XtraTreeList
{
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            this.Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node)
            : base(node)
        {
            this.CanCheck = true;
        }

        public bool CanCheck { get; set; }
    }

    /// <summary>A tree view with check boxes; BeforeCheckNode may refuse a check.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        public TreeList()
        {
            this.Columns = new List<TreeListColumn>();
            this.OptionsBehavior = new TreeListOptionsBehavior();
            this.OptionsView = new TreeListOptionsView(this);
            this.NodesIterator = new TreeListNodesIterator(this);
        }

        public event CheckNodeEventHandler BeforeCheckNode;

        public event NodeEventHandler AfterCheckNode;

        public List<TreeListColumn> Columns { get; private set; }

        public TreeListOptionsBehavior OptionsBehavior { get; private set; }

        public TreeListOptionsView OptionsView { get; private set; }

        public TreeListNodesIterator NodesIterator { get; private set; }

        /// <summary>Adds a node showing the first value of nodeData under the parent (or at the root).</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            // Only the first value of an array becomes the node's text. DevExpress gives each
            // value of nodeData to the matching column.
            var values = nodeData as object[];
            var node = new TreeListNode { Text = Convert.ToString(values != null ? values[0] : nodeData) };
            (parentNode == null ? this.Nodes : parentNode.Nodes).Add(node);
            return node;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            var args = new CheckNodeEventArgs((TreeListNode)e.Node);
            if (this.BeforeCheckNode != null)
            {
                this.BeforeCheckNode(this, args);
            }

            e.Cancel = !args.CanCheck;
            base.OnBeforeCheck(e);
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (this.AfterCheckNode != null)
            {
                this.AfterCheckNode(this, new NodeEventArgs((TreeListNode)e.Node));
            }
        }
    }

    public class TreeListOptionsBehavior
    {
        /// <summary>
        /// Only stored here; DevExpress uses it to allow or forbid editing cells in place.
        /// </summary>
        public bool Editable { get; set; }
    }

    public class TreeListOptionsView
    {
        private readonly TreeList owner;

        public TreeListOptionsView(TreeList owner)
        {
            this.owner = owner;
        }

        public bool ShowCheckBoxes
        {
            get { return this.owner.CheckBoxes; }
            set { this.owner.CheckBoxes = value; }
        }

        /// <summary>
        /// These view options are only stored and change nothing on screen, unlike DevExpress,
        /// where they hide the grid lines and the node indicator.
        /// </summary>
        public bool ShowHorzLines { get; set; }

        public bool ShowIndicator { get; set; }

        public bool ShowVertLines { get; set; }
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList owner;

        public TreeListNodesIterator(TreeList owner)
        {
            this.owner = owner;
        }

        /// <summary>Runs the operation on every node of the tree.</summary>
        public void DoOperation(Action<TreeListNode> operation)
        {
            Visit(this.owner.Nodes, operation);
        }

        private static void Visit(TreeNodeCollection nodes, Action<TreeListNode> operation)
        {
            foreach (TreeListNode node in nodes)
            {
                operation(node);
                Visit(node.Nodes, operation);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// Caption, width, visibility and order are only stored; the tree shows no columns, unlike the
    /// DevExpress tree list.
    /// </summary>
    public class TreeListColumn : Component
    {
        public string Caption { get; set; }

        public string FieldName { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; }

        public int Width { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
    }
}
