// Stand-in for the host's dialog base (DialogFoundation): a form with a main panel holding the
// contents panel, and OK / Cancel buttons; OK closes the dialog when OnButtonAcceptClicked agrees.
using System;
using System.Windows.Forms;

namespace torneTec.SystemDesk.DialogFoundation.DialogBase
{
    public class GenericDialog : Form
    {
        protected Panel panelMain;
        protected Panel panelContents;

        public GenericDialog()
        {
            this.panelMain = new Panel { Dock = DockStyle.Fill };
            this.panelContents = new Panel { Dock = DockStyle.Top };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var accept = new Button { Text = "OK" };
            accept.Click += (s, e) =>
            {
                if (this.OnButtonAcceptClicked(s, e))
                {
                    this.DialogResult = DialogResult.OK;
                }
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(accept);
            this.panelMain.Controls.Add(this.panelContents);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(buttons);
            this.AcceptButton = accept;
            this.CancelButton = cancel;
        }

        /// <summary>Called when OK is clicked; the dialog closes with OK when this returns true.</summary>
        public virtual bool OnButtonAcceptClicked(object sender, EventArgs e)
        {
            return true;
        }
    }
}
