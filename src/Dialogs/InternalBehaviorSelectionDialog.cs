using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
namespace torneTec.SystemDesk.Components.ContainerManagement.Dialogs
{
    /// <summary>
    /// Class to select an internal behavior from the internal behaviors
    /// </summary>
    public partial class InternalBehaviorSelectionDialog : torneTec.SystemDesk.DialogFoundation.DialogBase.GenericDialog
    {

        /// <summary>
        /// Property to get the selected internal behavior for the import
        /// </summary>
        public torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior InternalBehaviorForImport
        {
            get
            {
                return this.internalBehaviorForImport;
            }
        }

        /// <summary>
        /// List with all internal behaviors
        /// </summary>
        private IList<torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior> internalBehaviors = new List<torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior>();

        /// <summary>
        /// Internal behaviro for the import
        /// </summary>
        torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior internalBehaviorForImport;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public InternalBehaviorSelectionDialog()
        {
            InitializeComponent();
            // The dialog is shown without a window icon.
            this.Icon = null;
        }

        /// <summary>
        /// Initalizes the dialog with the file path and the available internal behaviors
        /// </summary>
        /// <param name="a2lFilePath">File path of the a2l file</param>
        /// <param name="internalBehaviours">Available internal behaviors of all software components in the project</param>
        public void Initialize(string a2lFilePath, IList<torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior> internalBehaviours)
        {
            txtBxA2LFilePath.Text = a2lFilePath;

            // The behaviors are copied into the dialog's own list, so later changes to the
            // caller's list have no effect. A null argument throws at the foreach.
            internalBehaviors.Clear();
            foreach (var internalBehavior in internalBehaviours)
            {
                internalBehaviors.Add(internalBehavior);
            }

            var acceptButton = AcceptButton as System.Windows.Forms.Button;
            if (null != acceptButton)
            {
                // Accept starts disabled on every Initialize call.
                acceptButton.Enabled = false;
            }
            FillTreeList();
            // The handlers are attached on each call. Calling Initialize twice subscribes them
            // twice.
            internalBehaviorTreeList.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(internalBehaviorTreeList_BeforeCheckNode);
            internalBehaviorTreeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(internalBehaviorTreeList_AfterCheckNode);
        }

        public override bool OnButtonAcceptClicked(object sender, EventArgs e)
        {
            // The dialog accepts only once a behavior has been chosen by checking a node.
            return (null != internalBehaviorForImport);
        }

        #region Event handling

        /// <summary>
        /// Event handler for the tree list after check node event.
        /// </summary>
        /// <param name="sender">Object that sends the event</param>
        /// <param name="e">Node event arguments</param>
        private void internalBehaviorTreeList_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // Accept becomes possible once a behavior has been chosen.
            var acceptButton = AcceptButton as System.Windows.Forms.Button;
            if (null != acceptButton)
            {
                acceptButton.Enabled = (null != internalBehaviorForImport);
            }
        }

        /// <summary>
        /// Unchecks all nodes of the tree list
        /// </summary>
        /// <param name="node">Node to uncheck</param>
        private void UncheckAllNodesIterator(TreeListNode node)
        {
            node.Checked = false;
        }

        /// <summary>
        /// Event handler for the tree list before check node event.
        /// </summary>
        /// <param name="sender">Object that sends the event</param>
        /// <param name="e">Check node event arguments</param>
        private void internalBehaviorTreeList_BeforeCheckNode(object sender, DevExpress.XtraTreeList.CheckNodeEventArgs e)
        {
            // Only nodes whose Tag holds an ISwcInternalBehavior can be checked. Any other node is
            // refused below.
            torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior behavior = e.Node.Tag as torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior.ISwcInternalBehavior;
            if (behavior != null)
            {
                if (e.Node.Checked == false)
                {
                    // This gives single selection. All nodes are cleared before the pending check
                    // applies, so at most one behavior stays checked.
                    internalBehaviorTreeList.NodesIterator.DoOperation(UncheckAllNodesIterator);
                    // The choice is recorded when the node is checked, and cleared when the
                    // checked node is unchecked.
                    internalBehaviorForImport = behavior;
                }
                else
                {
                    internalBehaviorForImport = null;
                }
            }
            else
            {
                // Nodes without a behavior tag, such as grouping nodes, can never be checked.
                e.CanCheck = false;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Fills the tree list with one checkable node per internal behavior, showing its short name.
        /// </summary>
        private void FillTreeList()
        {
            internalBehaviorTreeList.Nodes.Clear();
            foreach (var internalBehavior in internalBehaviors)
            {
                TreeListNode node = internalBehaviorTreeList.AppendNode(new object[] { internalBehavior.ShortName.Value }, null);
                node.Tag = internalBehavior;
            }
        }

        #endregion
    }
}
