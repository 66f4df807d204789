namespace IpnTestTool
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._postButton = new System.Windows.Forms.Button();
            this._grid = new System.Windows.Forms.PropertyGrid();
            this._mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.postDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webAcceptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMoneyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.subscriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateIDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSampleDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calculatePaymentDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoGenerateTxnIdsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpReferenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this.saveDataToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.loadToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.postToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._mainMenu.SuspendLayout();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _postButton
            // 
            this._postButton.Location = new System.Drawing.Point(180, 459);
            this._postButton.Name = "_postButton";
            this._postButton.Size = new System.Drawing.Size(161, 53);
            this._postButton.TabIndex = 0;
            this._postButton.Text = "Simulate Post";
            this._postButton.UseVisualStyleBackColor = true;
            // 
            // _grid
            // 
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 49);
            this._grid.Name = "_grid";
            this._grid.Size = new System.Drawing.Size(515, 413);
            this._grid.TabIndex = 1;
            // 
            // _mainMenu
            // 
            this._mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.transactionToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this._mainMenu.Location = new System.Drawing.Point(0, 0);
            this._mainMenu.Name = "_mainMenu";
            this._mainMenu.Size = new System.Drawing.Size(515, 24);
            this._mainMenu.TabIndex = 2;
            this._mainMenu.Text = "Menu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveDataToolStripMenuItem,
            this.loadDataToolStripMenuItem,
            this.toolStripSeparator2,
            this.postDataToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // saveDataToolStripMenuItem
            // 
            this.saveDataToolStripMenuItem.Image = global::IpnTestTool.Properties.Resources.Save;
            this.saveDataToolStripMenuItem.Name = "saveDataToolStripMenuItem";
            this.saveDataToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.saveDataToolStripMenuItem.Text = "&Save Data...";
            this.saveDataToolStripMenuItem.Click += new System.EventHandler(this.saveDataToolStripMenuItem_Click);
            // 
            // loadDataToolStripMenuItem
            // 
            this.loadDataToolStripMenuItem.Image = global::IpnTestTool.Properties.Resources.Load;
            this.loadDataToolStripMenuItem.Name = "loadDataToolStripMenuItem";
            this.loadDataToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.loadDataToolStripMenuItem.Text = "&Load Data...";
            this.loadDataToolStripMenuItem.Click += new System.EventHandler(this.loadDataToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(133, 6);
            // 
            // postDataToolStripMenuItem
            // 
            this.postDataToolStripMenuItem.Image = global::IpnTestTool.Properties.Resources.Post;
            this.postDataToolStripMenuItem.Name = "postDataToolStripMenuItem";
            this.postDataToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.postDataToolStripMenuItem.Text = "&Post Data";
            this.postDataToolStripMenuItem.Click += new System.EventHandler(this.postDataToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // transactionToolStripMenuItem
            // 
            this.transactionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cartToolStripMenuItem,
            this.webAcceptToolStripMenuItem,
            this.sendMoneyToolStripMenuItem,
            this.subscriptionToolStripMenuItem});
            this.transactionToolStripMenuItem.Name = "transactionToolStripMenuItem";
            this.transactionToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.transactionToolStripMenuItem.Text = "T&ransaction";
            // 
            // cartToolStripMenuItem
            // 
            this.cartToolStripMenuItem.Checked = true;
            this.cartToolStripMenuItem.CheckOnClick = true;
            this.cartToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cartToolStripMenuItem.Name = "cartToolStripMenuItem";
            this.cartToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.cartToolStripMenuItem.Tag = "IpnTestTool.CartIpn";
            this.cartToolStripMenuItem.Text = "&Cart";
            this.cartToolStripMenuItem.Click += new System.EventHandler(this.ipnClassMenuItem_Click);
            // 
            // webAcceptToolStripMenuItem
            // 
            this.webAcceptToolStripMenuItem.CheckOnClick = true;
            this.webAcceptToolStripMenuItem.Name = "webAcceptToolStripMenuItem";
            this.webAcceptToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.webAcceptToolStripMenuItem.Tag = "IpnTestTool.WebAcceptIpn";
            this.webAcceptToolStripMenuItem.Text = "&Web Accept";
            this.webAcceptToolStripMenuItem.Click += new System.EventHandler(this.ipnClassMenuItem_Click);
            // 
            // sendMoneyToolStripMenuItem
            // 
            this.sendMoneyToolStripMenuItem.CheckOnClick = true;
            this.sendMoneyToolStripMenuItem.Name = "sendMoneyToolStripMenuItem";
            this.sendMoneyToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.sendMoneyToolStripMenuItem.Tag = "IpnTestTool.SendMoneyIpn";
            this.sendMoneyToolStripMenuItem.Text = "Send &Money";
            this.sendMoneyToolStripMenuItem.Click += new System.EventHandler(this.ipnClassMenuItem_Click);
            // 
            // subscriptionToolStripMenuItem
            // 
            this.subscriptionToolStripMenuItem.CheckOnClick = true;
            this.subscriptionToolStripMenuItem.Name = "subscriptionToolStripMenuItem";
            this.subscriptionToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.subscriptionToolStripMenuItem.Tag = "IpnTestTool.SubscriptionIpn";
            this.subscriptionToolStripMenuItem.Text = "&Subscription";
            this.subscriptionToolStripMenuItem.Click += new System.EventHandler(this.ipnClassMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateIDsToolStripMenuItem,
            this.loadSampleDataToolStripMenuItem,
            this.calculatePaymentDataToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // generateIDsToolStripMenuItem
            // 
            this.generateIDsToolStripMenuItem.Name = "generateIDsToolStripMenuItem";
            this.generateIDsToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.generateIDsToolStripMenuItem.Text = "Generate New Transaction &IDs";
            this.generateIDsToolStripMenuItem.Click += new System.EventHandler(this.generateIDsToolStripMenuItem_Click);
            // 
            // loadSampleDataToolStripMenuItem
            // 
            this.loadSampleDataToolStripMenuItem.Name = "loadSampleDataToolStripMenuItem";
            this.loadSampleDataToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.loadSampleDataToolStripMenuItem.Text = "Load Sample &Data";
            this.loadSampleDataToolStripMenuItem.Click += new System.EventHandler(this.generateSampleDataToolStripMenuItem_Click);
            // 
            // calculatePaymentDataToolStripMenuItem
            // 
            this.calculatePaymentDataToolStripMenuItem.Name = "calculatePaymentDataToolStripMenuItem";
            this.calculatePaymentDataToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.calculatePaymentDataToolStripMenuItem.Text = "Calculate &Payment Data";
            this.calculatePaymentDataToolStripMenuItem.Click += new System.EventHandler(this.calculatePaymentDataToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoGenerateTxnIdsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // autoGenerateTxnIdsToolStripMenuItem
            // 
            this.autoGenerateTxnIdsToolStripMenuItem.Checked = true;
            this.autoGenerateTxnIdsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoGenerateTxnIdsToolStripMenuItem.Name = "autoGenerateTxnIdsToolStripMenuItem";
            this.autoGenerateTxnIdsToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.autoGenerateTxnIdsToolStripMenuItem.Text = "&Auto Generate Transaction IDs";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpReferenceToolStripMenuItem,
            this.toolStripSeparator3,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpReferenceToolStripMenuItem
            // 
            this.helpReferenceToolStripMenuItem.Image = global::IpnTestTool.Properties.Resources.Help;
            this.helpReferenceToolStripMenuItem.Name = "helpReferenceToolStripMenuItem";
            this.helpReferenceToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.helpReferenceToolStripMenuItem.Text = "&Reference";
            this.helpReferenceToolStripMenuItem.Click += new System.EventHandler(this.helpReferenceToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(123, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::IpnTestTool.Properties.Resources.IPN_16;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // _toolStrip
            // 
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveDataToolStripButton,
            this.loadToolStripButton,
            this.postToolStripButton});
            this._toolStrip.Location = new System.Drawing.Point(0, 24);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Size = new System.Drawing.Size(515, 25);
            this._toolStrip.TabIndex = 3;
            this._toolStrip.Text = "Tools";
            // 
            // saveDataToolStripButton
            // 
            this.saveDataToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveDataToolStripButton.Image = global::IpnTestTool.Properties.Resources.Save;
            this.saveDataToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveDataToolStripButton.Name = "saveDataToolStripButton";
            this.saveDataToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveDataToolStripButton.Text = "Save Data";
            this.saveDataToolStripButton.Click += new System.EventHandler(this.saveDataToolStripMenuItem_Click);
            // 
            // loadToolStripButton
            // 
            this.loadToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.loadToolStripButton.Image = global::IpnTestTool.Properties.Resources.Load;
            this.loadToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.loadToolStripButton.Name = "loadToolStripButton";
            this.loadToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.loadToolStripButton.Text = "Load Data";
            this.loadToolStripButton.Click += new System.EventHandler(this.loadDataToolStripMenuItem_Click);
            // 
            // postToolStripButton
            // 
            this.postToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.postToolStripButton.Image = global::IpnTestTool.Properties.Resources.Post;
            this.postToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.postToolStripButton.Name = "postToolStripButton";
            this.postToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.postToolStripButton.Text = "Post Data";
            this.postToolStripButton.Click += new System.EventHandler(this.postDataToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 462);
            this.Controls.Add(this._grid);
            this.Controls.Add(this._postButton);
            this.Controls.Add(this._toolStrip);
            this.Controls.Add(this._mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this._mainMenu;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "MainForm";
            this.Text = "Samplesoft IPN Test Tool";
            this._mainMenu.ResumeLayout(false);
            this._mainMenu.PerformLayout();
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _postButton;
        private System.Windows.Forms.PropertyGrid _grid;
        private System.Windows.Forms.MenuStrip _mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem postDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webAcceptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendMoneyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem subscriptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateIDsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadSampleDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calculatePaymentDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripButton saveDataToolStripButton;
        private System.Windows.Forms.ToolStripButton loadToolStripButton;
        private System.Windows.Forms.ToolStripButton postToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem helpReferenceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoGenerateTxnIdsToolStripMenuItem;
    }
}
