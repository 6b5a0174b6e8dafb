/*
 * Lists the configured devices in a two-level tree: each top node carries a device in its Tag, and
 * its children carry that device's host connections. The buttons do no work themselves; they raise
 * ActionRequested with the action and the selected device or connection, and the owner acts on it.
 * Each selection change updates which buttons are enabled and raises DeviceTitleChanged.
 * Initialize rebuilds the tree and selects the previously selected device again when the same
 * object is still listed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;

namespace Calrito.EDIC.ConfigCtls
{
    /// <summary>
    /// The device list page: every configured EDIC with its host connections beneath it, and the
    /// buttons that ask for adding, configuring and removing a device.
    /// </summary>
    public class EDICListCtl : BaseCtl
    {
        protected TreeView deviceTree_ = new TreeView();
        protected Button addBtn_ = new Button();
        protected Button configureBtn_ = new Button();
        protected Button removeBtn_ = new Button();

        public event EventHandler<ActionRequestEventArgs> ActionRequested;

        public EDICListCtl()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, BackColor = Color.Transparent };
            foreach (Button btn in new[] { addBtn_, configureBtn_, removeBtn_ })
            {
                btn.Size = new Size(110, 30);
                btn.UseVisualStyleBackColor = true;
                buttons.Controls.Add(btn);
            }
            addBtn_.Name = "AddBtn";
            addBtn_.Text = "Add...";
            // Add passes the current selection, which may be null; RequestAction forwards it
            // either way.
            addBtn_.Click += (s, e) => RequestAction(ActionType.AddDevice, SelectedEdic, null);
            configureBtn_.Name = "ConfigureBtn";
            configureBtn_.Text = "Configure";
            configureBtn_.Click += (s, e) => RequestAction(ActionType.Configure, SelectedEdic, null);
            removeBtn_.Name = "RemoveBtn";
            removeBtn_.Text = "Remove";
            removeBtn_.Click += (s, e) =>
            {
                // A selected child node carries a host connection; a device node's Tag is not a
                // HostConnection, so the cast gives null.
                HostConnection hostConn = (null == deviceTree_.SelectedNode) ? null : deviceTree_.SelectedNode.Tag as HostConnection;
                // With a connection selected, the request carries only that connection and a null
                // device; with a device selected, it carries only the device.
                RequestAction(ActionType.RemoveDevice, (null == hostConn) ? SelectedEdic : null, hostConn);
            };

            deviceTree_.Name = "DeviceTree";
            deviceTree_.Dock = DockStyle.Fill;
            deviceTree_.HideSelection = false;
            deviceTree_.Font = new Font("Arial", 11.25F);
            deviceTree_.AfterSelect += (s, e) => SelectionChanged();
            Controls.Add(deviceTree_);
            Controls.Add(buttons);
            // Runs once at start, so with the tree still empty both Configure and Remove start out
            // disabled.
            SelectionChanged();
        }

        /// <summary>
        /// The selected device, the parent device when a host connection is selected, else null.
        /// </summary>
        public ConfigData.EDIC SelectedEdic
        {
            get
            {
                TreeNode device = SelectedDeviceNode;
                return (null == device) ? null : device.Tag as ConfigData.EDIC;
            }
        }

        /// <summary>
        /// The text of the selected device.
        /// </summary>
        public string SelectedNodeName
        {
            get
            {
                TreeNode device = SelectedDeviceNode;
                return (null == device) ? "" : device.Text;
            }
        }

        protected TreeNode SelectedDeviceNode
        {
            get
            {
                TreeNode node = deviceTree_.SelectedNode;
                // The tree has two levels, so a child's parent is always its device node.
                return (null != node && null != node.Parent) ? node.Parent : node;
            }
        }

        /// <summary>
        /// Shows the configured EDICs; the device selected before stays selected while it is there.
        /// </summary>
        public void Initialize(ConfigurationData ConfigurationData)
        {
            // Read before the nodes are cleared, since clearing loses the selection.
            ConfigData.EDIC selected = SelectedEdic;
            TreeNode toSelect = null;
            deviceTree_.BeginUpdate();
            deviceTree_.Nodes.Clear();
            foreach (ConfigData.EDIC edic in ConfigurationData.EDICs)
            {
                TreeNode device = deviceTree_.Nodes.Add(edic.EdicId);
                device.Tag = edic;
                foreach (HostConnection hostConn in edic.HostConnections)
                    device.Nodes.Add(hostConn.ToString()).Tag = hostConn;
                // The device is matched with ==, so a different object for the same device is not
                // selected again.
                if (edic == selected)
                    toSelect = device;
            }
            deviceTree_.ExpandAll();
            deviceTree_.EndUpdate();
            // Null clears the selection when the previous device is no longer listed.
            deviceTree_.SelectedNode = toSelect;
            // Called explicitly, so the buttons and the title follow the new tree whether or not
            // the assignment above raised AfterSelect.
            SelectionChanged();
        }

        protected void SelectionChanged()
        {
            // A host connection node also enables both buttons, because SelectedEdic then returns
            // its parent device.
            configureBtn_.Enabled = (null != SelectedEdic);
            removeBtn_.Enabled = (null != SelectedEdic);
            OnDeviceTitleChanged();
        }

        protected void RequestAction(ActionType Action, ConfigData.EDIC Edic, HostConnection HostConnection)
        {
            // A Configure request needs a device; without one nothing is raised.
            if (ActionType.Configure == Action && null == Edic)
                return;
            ActionRequested?.Invoke(this, new ActionRequestEventArgs(Action, Edic, HostConnection));
        }
    }
}
