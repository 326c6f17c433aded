namespace VwSettings
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Tvn40 Configuration settings
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Camera manufacturer enum
        /// </summary>
        public enum IpCameraManufacturer
        {
            GE,
            Panasonic,
            Axis,
            Acti
        }

        public enum IpCameraType
        {
            Legend,
            CamPlus,
            CamPlus2,
            AXISIPCameraVGA,
            AXISIPCamera4CIF,
            Panasonic_IPCamera,
            ActiIPCamera,
            DC105E,
        }

        /// <summary>
        /// Both times start at construction and are reset by each Get or Push.
        /// </summary>
        DateTime _startTime = DateTime.Now;

        DateTime _endTime = DateTime.Now;

        string _filePath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the MainForm class.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();
            // The property grid panel starts collapsed; SelectedObject is still set on it after
            // Get or Load.
            this.spliterPanel.Panel2Collapsed = true;
         }

        /// <summary>
        /// Check if IPv4 address is valid
        /// </summary>
        /// <param name="ip">IPv4 address in string form</param>
        /// <returns>true if valid</returns>
        bool IsValidIp(string ip)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }

            System.Net.IPAddress ipAddress = null;
            if (System.Net.IPAddress.TryParse(this.IpText.Text.Trim(), out ipAddress) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get Configuration
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void btGet_Click(object sender, EventArgs e)
        {
            if (!this.IsValidIp(this.IpText.Text.Trim()))
            {
                MessageBox.Show("Invalid IP Address!");
                return;
            }

            this._startTime = DateTime.Now;

            Tvn40SettingsConfig config = new Tvn40SettingsConfig(this.IpText.Text, (int)this.tunnelPortNumeric.Value);
            BackgroundWorker getConfigWorker = new BackgroundWorker();
            getConfigWorker.DoWork += new DoWorkEventHandler(this.getConfigWorker_DoWork);
            getConfigWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.getConfigWorker_RunWorkerCompleted);
            getConfigWorker.RunWorkerAsync(config);

            this.SetStatusMessage("Getting configuration....");

            this.ShowProgressBar(true, 0);
        }

        /// <summary>
        /// Get configuration worker run completed handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void getConfigWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.SetStatusMessage("Failed");
                this.ShowProgressBar(false, 0);
                return;
            }

            string pathString = Application.StartupPath;
            string xmlPath = Path.Combine(pathString, string.Format("tvn40_{0}_{1}.xml", this.IpText.Text.Replace(".", "-"), ConvertToUnixTime(DateTime.Now)));
            File.WriteAllText(xmlPath, e.Result.ToString());
            // Navigating raises webpage_Navigated, which later sets _filePath again from the URL
            // and runs the storage allocation check on the saved file.
            this.webpage.Navigate("file://" + xmlPath);
            this.RaiseNavigatedOnMono(xmlPath);
            this.SetStatusMessage(xmlPath);
            this.ShowProgressBar(false, 0);
            this._filePath = xmlPath;
            this.tabPageWebView.Text = string.Format("Source {0}", this._filePath);
        }

        /// <summary>
        /// Get configuration background worker do work
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void getConfigWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string trimmedBaseXml = string.Empty;
            Tvn40SettingsConfig config = e.Argument as Tvn40SettingsConfig;
            CaldaRoConfiguration VosConfig = config.GetConfiguration(true, out trimmedBaseXml);
            MethodInvoker invoker = new MethodInvoker(() =>
            {
                this.propertyGrid.SelectedObject = VosConfig;
            });
            // DoWork runs on a worker thread, so the property grid is set through Invoke, which
            // blocks until the UI thread has run it. Only after that is the configuration turned
            // back into XML for the result.
            this.Invoke(invoker);

            e.Result = config.VosConfigurationToXml(VosConfig);
            // The end time is stamped here on the worker thread. The completed handler runs only
            // after DoWork returns, so ShowProgressBar(false) always sees this value.
            this._endTime = DateTime.Now;
        }

        /// <summary>
        /// Set Status bar string
        /// </summary>
        /// <param name="status">String value</param>
        void SetStatusMessage(string status)
        {
            this.statusLabel.Text = status;
        }

        /// <summary>
        /// Set progress bar
        /// </summary>
        /// <param name="show">Show flag</param>
        void ShowProgressBar(bool show, double storageAllocation)
        {
            if (show)
            {
                this.progressBar.Visible = true;
            }
            else
            {
                this.progressBar.Visible = false;
                // The duration runs from the click to the moment the worker finished. For example,
                // a start and end 4.5 s apart shows "Total Duration=4.5 secs". The
                // storageAllocation argument is not read here.
                this.labelTotalTime.Text = string.Format(" Total Duration={0} secs", this._endTime.Subtract(this._startTime).TotalSeconds.ToString());
            }
        }

        /// <summary>
        /// Set Configuration 
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void btSet_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string xml = File.ReadAllText(dlg.FileName);

                Tvn40SettingsConfig config = new Tvn40SettingsConfig(this.IpText.Text, (int)this.tunnelPortNumeric.Value);
                config.BaseXml = xml;
                this.webpage.Navigate("file://" + dlg.FileName);
                this.RaiseNavigatedOnMono(dlg.FileName);
                this._filePath = dlg.FileName;

                this.UpdateTab(config);

                if (MessageBox.Show("Do you want to push the configuration to the Tvn40?", "Push Configuration", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (!this.IsValidIp(this.IpText.Text.Trim()))
                    {
                        MessageBox.Show("Invalid IP Address!");
                        return;
                    }

                    this._filePath = dlg.FileName;
                    this._startTime = DateTime.Now;
                    BackgroundWorker setConfigWorker = new BackgroundWorker();
                    setConfigWorker.DoWork += new DoWorkEventHandler(this.setConfigWorker_DoWork);
                    setConfigWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.setConfigWorker_RunWorkerCompleted);
                    setConfigWorker.RunWorkerAsync(config);

                    this.SetStatusMessage("Setting configuration....");
                    this.ShowProgressBar(true, 0);
                }
                else
                {
                    this.SetStatusMessage(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Update property and webview tab
        /// </summary>
        /// <param name="config">Tvn40 config object</param>
        void UpdateTab(Tvn40SettingsConfig config)
        {
            MethodInvoker invoker = new MethodInvoker(() =>
                {
                    this.propertyGrid.SelectedObject = config.VosConfig;
                    this.tabPageWebView.Text = string.Format("Source ({0})", this._filePath);
                });

            // Called here from the UI thread, so Invoke runs the delegate straight away on that
            // same thread.
            this.Invoke(invoker);
        }

        /// <summary>
        /// Set config worker run completed handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void setConfigWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is the bool returned by SetConfiguration in setConfigWorker_DoWork.
            bool success = e.Error == null && (bool)e.Result;
            if (success)
            {
                this.SetStatusMessage("Success");
            }
            else
            {
                this.SetStatusMessage("Failed");
            }

            this.ShowProgressBar(false, 0);
        }

        /// <summary>
        /// set config worker do work
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void setConfigWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Tvn40SettingsConfig config = e.Argument as Tvn40SettingsConfig;
            e.Result = config.SetConfiguration(true);
            this._endTime = DateTime.Now;
        }

        #region XML Treeview Processing
        /// <summary>
        /// recursive function to iterate through the xml nodes and importing them
        /// </summary>
        /// <param name="node">current node that we need to process</param>
        /// <param name="parentNode">the parent node in the tree that we need to add</param>
        void FillTree(XmlNode node, TreeNodeCollection parentNode)
        {
            // Text and CDATA nodes get no node of their own. CreateTreeNodeFromXmlNode already
            // adds the first such child as a leaf under its parent element.
            if ((node == null) || (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA))
            {
                return;
            }

            TreeNodeCollection nodes = this.AddNodeToTree(node, parentNode);
            foreach (XmlNode childNode in node.ChildNodes)
            {
                this.FillTree(childNode, nodes);
            }
        }

        /// <summary>
        /// Add node to winforms treenode collection
        /// </summary>
        /// <param name="node">xml node</param>
        /// <param name="parentNode">treenode collection</param>
        /// <returns>treenode collection</returns>
        TreeNodeCollection AddNodeToTree(XmlNode node, TreeNodeCollection parentNode)
        {
            TreeNode newNode = this.CreateTreeNodeFromXmlNode(node);
            if (newNode == null)
            {
                return parentNode;
            }

            if (parentNode != null)
            {
                parentNode.Add(newNode);
            }

            // Returning the new node's collection makes the recursive calls hang children under
            // this node rather than under its parent.
            return newNode.Nodes;
        }

        /// <summary>
        /// Create tree node from xml node
        /// </summary>
        /// <param name="node">xml node</param>
        /// <returns>Tree node</returns>
        TreeNode CreateTreeNodeFromXmlNode(XmlNode node)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = node;  // will be used lated to create the other nodes, and to get info 
            // An element whose first child carries a value gets that value as a single leaf. For
            // example, <Port>3000</Port> becomes node "Port" with child "3000".
            if (node.HasChildNodes && node.FirstChild.Value != null)
            {
                treeNode = new TreeNode(node.Name);
                treeNode.Tag = node;

                // create the child (text or CDATA)
                TreeNode nodeChild = new TreeNode(node.FirstChild.Value);
                treeNode.Nodes.Add(nodeChild);
            }
            else if (node.NodeType != XmlNodeType.CDATA)
            {
                treeNode = new TreeNode(node.Name);
                treeNode.Tag = node;
            }

            return treeNode;
        }

        /// <summary>
        /// TreeView after select handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Root nodes have no owning element to show, so selecting one does nothing.
            if (e.Node.Parent == null)
            {
                return;
            }

            // Value leaves carry no Tag, so the grid shows the XmlNode held by their parent
            // instead.
            if ((e.Node.Parent.Tag as System.Xml.XmlNode) != null)
            {
                this.propertyGrid.SelectedObject = e.Node.Parent.Tag;
            }
        }

        /// <summary>
        /// TreeView after label edit handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }
        #endregion
        #region Util functions

        /// <summary>
        /// Convert date time to unix time  
        /// </summary>
        /// <param name="timeStamp">Timestamp</param>
        /// <returns>Unix time in seconds</returns>
        public static double ConvertToUnixTime(DateTime timeStamp)
        {
            // The epoch has Kind Unspecified and Subtract ignores Kind, so a local DateTime.Now
            // yields seconds on the local clock. For example, 86430.7 s past the epoch floors to
            // 86430.
            DateTime sTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return System.Math.Floor(timeStamp.Subtract(sTime).TotalSeconds);
        }

        /// <summary>
        /// Push configuration click handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        void buttonPush_Click(object sender, EventArgs e)
        {
            if (!this.IsValidIp(this.IpText.Text.Trim()))
            {
                MessageBox.Show("Invalid IP Address!");
                return;
            }

            // Needs a file already shown via Get or Load. While _filePath is still empty,
            // nothing is pushed.
            if (string.IsNullOrEmpty(this._filePath))
            {
                MessageBox.Show("No configuration loaded!");
                return;
            }

            string xml = File.ReadAllText(this._filePath);
            Tvn40SettingsConfig config = new Tvn40SettingsConfig(this.IpText.Text, (int)this.tunnelPortNumeric.Value);
            config.BaseXml = xml;
            this._startTime = DateTime.Now;
            BackgroundWorker setConfigWorker = new BackgroundWorker();
            setConfigWorker.DoWork += new DoWorkEventHandler(this.setConfigWorker_DoWork);
            setConfigWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.setConfigWorker_RunWorkerCompleted);
            setConfigWorker.RunWorkerAsync(config);

            this.SetStatusMessage("Setting configuration....");

            var storageAllocation = GetStorageAllocation(xml);

            this.ShowProgressBar(true, storageAllocation);
        }
        #endregion
        /// <summary>
        /// Form close handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Environment.Exit ends the whole process, so any open network dialogs and any
            // background worker still talking to the recorder stop with it.
            Environment.Exit(0);
        }

        /// <summary>
        /// Webpage naviation handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void webpage_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Every file shown in the browser passes through here, whether from Get or Load. So
            // the current path and the 100% storage check always follow what is displayed.
            this._filePath = Path.GetFullPath(e.Url.LocalPath);
            this.tabPageWebView.Text = string.Format("Source ({0})", this._filePath);
            var xml = File.ReadAllText(this._filePath);
            var percentage = GetStorageAllocation(xml);
            if (percentage != 100)
            {
                MessageBox.Show("Storage allocation is not 100%!");
            }
            this.SetStatusMessage(string.Format("Storage Allocation = {0}%", percentage));
        }

        /// <summary>
        /// Mono's WebBrowser has no engine and never raises Navigated: show the file as text in its
        /// place, and raise Navigated once the caller is done, as the browser would.
        /// </summary>
        /// <param name="path">File navigated to</param>
        void RaiseNavigatedOnMono(string path)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                this.tabPageWebView.Controls.Clear();
                this.tabPageWebView.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = File.ReadAllText(path) });
                this.BeginInvoke(new MethodInvoker(() => this.webpage_Navigated(this.webpage, new WebBrowserNavigatedEventArgs(new Uri("file://" + path)))));
            }
        }

        /// <summary>
        /// Get storage allocation 
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <returns>Storage allocation</returns>
        private static double GetStorageAllocation(string xml)
        {
            var config = Tvn40SettingsConfig.XmlToVosConfigObject(xml);

            // Any model other than the enum's default value skips the sum and reports 100, so no
            // warning is shown for those models.
            if (config.Device.General.Model != default(CaldaRoConfigurationDeviceGeneralModel))
            {
                return 100;
            }

            double storageAllocation = 0;

            // With no video inputs there is nothing to share, so the allocation counts as full.
            if (config.VideoInputList == null)
            {
                return 100;
            }

            foreach (var videoInput in config.VideoInputList)
            {
                if (videoInput.Recording != null)
                {
                    if (videoInput.Recording.ContinuousRecording != null)
                    {
                        foreach (var continousRecord in videoInput.Recording.ContinuousRecording)
                        {
                            // Continuous and event shares from all inputs add into one total. For
                            // example, input 1 with continuous 40 and event 10, and input 2 with
                            // continuous 50, gives 100.
                            storageAllocation += continousRecord.Percentage;
                        }
                    }

                    if (videoInput.Recording.EventRecording != null)
                    {
                        foreach (var eventRecord in videoInput.Recording.EventRecording)
                        {
                            storageAllocation += eventRecord.Percentage;
                        }
                    }
                }
            }

            return storageAllocation;
        }

        /// <summary>
        /// Edit click handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            // notepad is absent off Windows; the X editor xedit (x11-apps) edits the file there.
            bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
            p.StartInfo.FileName = unix ? "xedit" : "notepad.exe";
            p.StartInfo.Arguments = this._filePath;
            p.Start();
        }

        /// <summary>
        /// Tool click handler
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void updateNetmaskGatewayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormNetwork diag = new FormNetwork();
            // Show is modeless, so each click opens another network dialog alongside the main
            // form.
            diag.Show();
        }
    }
}
