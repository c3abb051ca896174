using System;
namespace Daltedor.SecurityToken
{
    partial class frmLogin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.lblMessage = new Telerik.WinControls.UI.RadLabel();
            this.lblSystemName = new Telerik.WinControls.UI.RadLabel();
            this.cmdAddNewSite = new Telerik.WinControls.UI.RadButton();
            this.ddlSites = new Telerik.WinControls.UI.RadDropDownList();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.btnLogin = new Telerik.WinControls.UI.RadButton();
            this.txtPassword = new Telerik.WinControls.UI.RadTextBox();
            this.txtUsername = new Telerik.WinControls.UI.RadTextBox();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.cmdOtherMachine = new Telerik.WinControls.UI.RadButton();
            this.cmdRefresh = new Telerik.WinControls.UI.RadButton();
            this.lblPrintStatus = new Telerik.WinControls.UI.RadLabel();
            this.lblPrinterServiceStatus = new Telerik.WinControls.UI.RadLabel();
            this.radLabel8 = new Telerik.WinControls.UI.RadLabel();
            this.ddlGeneralPrinters = new Telerik.WinControls.UI.RadDropDownList();
            this.ddlReceiptPrinters = new Telerik.WinControls.UI.RadDropDownList();
            this.ddlInvoicePrinters = new Telerik.WinControls.UI.RadDropDownList();
            this.radLabel7 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel5 = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout(); 
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSystemName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAddNewSite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSites)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdOtherMachine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrintStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrinterServiceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlGeneralPrinters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlReceiptPrinters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlInvoicePrinters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout(); 
            //             
            // radGroupBox1             
            //             
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.lblMessage);
            this.radGroupBox1.Controls.Add(this.lblSystemName);
            this.radGroupBox1.Controls.Add(this.cmdAddNewSite);
            this.radGroupBox1.Controls.Add(this.ddlSites);
            this.radGroupBox1.Controls.Add(this.radLabel4);
            this.radGroupBox1.Controls.Add(this.radLabel3);
            this.radGroupBox1.Controls.Add(this.btnLogin);
            this.radGroupBox1.Controls.Add(this.txtPassword);
            this.radGroupBox1.Controls.Add(this.txtUsername);
            this.radGroupBox1.Controls.Add(this.radLabel2);
            this.radGroupBox1.Controls.Add(this.radLabel1);
            this.radGroupBox1.HeaderText = "Enter username and password";
            this.radGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(329, 187);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Enter username and password";             
            //             
            // lblMessage             
            //             
            this.lblMessage.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(31, 153);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(2, 2);
            this.lblMessage.TabIndex = 8;
            this.lblMessage.DoubleClick += new System.EventHandler(this.lblMessage_DoubleClick);             
            //             
            // lblSystemName             
            //             
            this.lblSystemName.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblSystemName.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.lblSystemName.Location = new System.Drawing.Point(87, 20);
            this.lblSystemName.Name = "lblSystemName";
            this.lblSystemName.Size = new System.Drawing.Size(78, 25);
            this.lblSystemName.TabIndex = 7;
            this.lblSystemName.Text = "PC NAME";             
            //             
            // cmdAddNewSite             
            //             
            this.cmdAddNewSite.Location = new System.Drawing.Point(301, 44);
            this.cmdAddNewSite.Name = "cmdAddNewSite";
            this.cmdAddNewSite.Size = new System.Drawing.Size(20, 20);
            this.cmdAddNewSite.TabIndex = 4;
            this.cmdAddNewSite.Text = "+";
            this.cmdAddNewSite.Click += new System.EventHandler(this.cmdAddNewSite_Click);             
            //             
            // ddlSites             
            //             
            this.ddlSites.DropDownAnimationEnabled = false;
            this.ddlSites.Location = new System.Drawing.Point(87, 44);
            this.ddlSites.Name = "ddlSites";
            this.ddlSites.NullText = "Select Site URL";
            this.ddlSites.Size = new System.Drawing.Size(212, 20);
            this.ddlSites.SortStyle = Telerik.WinControls.Enumerations.SortStyle.None;
            this.ddlSites.TabIndex = 0;
            this.ddlSites.Text = "SELECT YOUR COMPANY";             
            //             
            // radLabel4             
            //             
            this.radLabel4.Location = new System.Drawing.Point(28, 45);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(48, 18);
            this.radLabel4.TabIndex = 4;
            this.radLabel4.Text = "Login to";             
            //             
            // radLabel3             
            //             
            this.radLabel3.Location = new System.Drawing.Point(28, 21);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(56, 18);
            this.radLabel3.TabIndex = 3;
            this.radLabel3.Text = "Computer";             
            //             
            // btnLogin             
            //             
            this.btnLogin.Location = new System.Drawing.Point(87, 123);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(110, 24);
            this.btnLogin.TabIndex = 3;
            this.btnLogin.Text = "Login";
            this.btnLogin.Click += new System.EventHandler(this.cmdLogin_Click);             
            //             
            // txtPassword             
            //             
            this.txtPassword.Location = new System.Drawing.Point(87, 97);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(125, 20);
            this.txtPassword.TabIndex = 2;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);             
            //             
            // txtUsername             
            //             
            this.txtUsername.Location = new System.Drawing.Point(87, 71);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(125, 20);
            this.txtUsername.TabIndex = 1;             
            //             
            // radLabel2             
            //             
            this.radLabel2.Location = new System.Drawing.Point(28, 97);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(53, 18);
            this.radLabel2.TabIndex = 1;
            this.radLabel2.Text = "Password";             
            //             
            // radLabel1             
            //             
            this.radLabel1.Location = new System.Drawing.Point(28, 71);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(56, 18);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Username";             
            //             
            // radGroupBox2             
            //             
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.cmdOtherMachine);
            this.radGroupBox2.Controls.Add(this.cmdRefresh);
            this.radGroupBox2.Controls.Add(this.lblPrintStatus);
            this.radGroupBox2.Controls.Add(this.lblPrinterServiceStatus);
            this.radGroupBox2.Controls.Add(this.radLabel8);
            this.radGroupBox2.Controls.Add(this.ddlGeneralPrinters);
            this.radGroupBox2.Controls.Add(this.ddlReceiptPrinters);
            this.radGroupBox2.Controls.Add(this.ddlInvoicePrinters);
            this.radGroupBox2.Controls.Add(this.radLabel7);
            this.radGroupBox2.Controls.Add(this.radLabel6);
            this.radGroupBox2.Controls.Add(this.radLabel5);
            this.radGroupBox2.HeaderText = "Printing Service Information";
            this.radGroupBox2.Location = new System.Drawing.Point(13, 206);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new System.Drawing.Size(328, 207);
            this.radGroupBox2.TabIndex = 1;
            this.radGroupBox2.Text = "Printing Service Information";             
            //             
            // cmdOtherMachine             
            //             
            this.cmdOtherMachine.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.cmdOtherMachine.Enabled = false;
            this.cmdOtherMachine.Location = new System.Drawing.Point(5, 174);
            this.cmdOtherMachine.Name = "cmdOtherMachine";
            this.cmdOtherMachine.Size = new System.Drawing.Size(318, 24);
            this.cmdOtherMachine.TabIndex = 9;
            this.cmdOtherMachine.Text = "PRINT FROM OTHER MACHINE";
            this.cmdOtherMachine.Click += new System.EventHandler(this.cmdOtherMachine_Click);             
            //             
            // cmdRefresh             
            //             
            this.cmdRefresh.Enabled = false;
            this.cmdRefresh.Location = new System.Drawing.Point(297, 15);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(26, 24);
            this.cmdRefresh.TabIndex = 12;
            this.cmdRefresh.Text = "()";
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);             
            //             
            // lblPrintStatus             
            //             
            this.lblPrintStatus.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.lblPrintStatus.Font = new System.Drawing.Font("Segoe UI", 8.5F);
            this.lblPrintStatus.ForeColor = System.Drawing.Color.DarkOrchid;
            this.lblPrintStatus.Location = new System.Drawing.Point(5, 149);
            this.lblPrintStatus.Name = "lblPrintStatus";
            this.lblPrintStatus.Size = new System.Drawing.Size(89, 18);
            this.lblPrintStatus.TabIndex = 11;
            this.lblPrintStatus.Text = "Last Print Status";             
            //             
            // lblPrinterServiceStatus             
            //             
            this.lblPrinterServiceStatus.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lblPrinterServiceStatus.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblPrinterServiceStatus.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.lblPrinterServiceStatus.Location = new System.Drawing.Point(5, 122);
            this.lblPrinterServiceStatus.Name = "lblPrinterServiceStatus";
            this.lblPrinterServiceStatus.Size = new System.Drawing.Size(142, 21);
            this.lblPrinterServiceStatus.TabIndex = 10;
            this.lblPrinterServiceStatus.Text = "Printing Service Status";             
            //             
            // radLabel8             
            //             
            this.radLabel8.ForeColor = System.Drawing.Color.Maroon;
            this.radLabel8.Location = new System.Drawing.Point(30, 24);
            this.radLabel8.Name = "radLabel8";
            this.radLabel8.Size = new System.Drawing.Size(103, 18);
            this.radLabel8.TabIndex = 9;
            this.radLabel8.Text = "Select your printers";             
            //             
            // ddlGeneralPrinters             
            //             
            this.ddlGeneralPrinters.DropDownAnimationEnabled = false;
            this.ddlGeneralPrinters.EnableMouseWheel = false;
            this.ddlGeneralPrinters.Location = new System.Drawing.Point(113, 96);
            this.ddlGeneralPrinters.Name = "ddlGeneralPrinters";
            this.ddlGeneralPrinters.Size = new System.Drawing.Size(210, 20);
            this.ddlGeneralPrinters.SortStyle = Telerik.WinControls.Enumerations.SortStyle.None;
            this.ddlGeneralPrinters.TabIndex = 8;
            this.ddlGeneralPrinters.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlGeneralPrinters_SelectedIndexChanged);             
            //             
            // ddlReceiptPrinters             
            //             
            this.ddlReceiptPrinters.DropDownAnimationEnabled = false;
            this.ddlReceiptPrinters.EnableMouseWheel = false;
            this.ddlReceiptPrinters.Location = new System.Drawing.Point(113, 72);
            this.ddlReceiptPrinters.Name = "ddlReceiptPrinters";
            this.ddlReceiptPrinters.Size = new System.Drawing.Size(210, 20);
            this.ddlReceiptPrinters.SortStyle = Telerik.WinControls.Enumerations.SortStyle.None;
            this.ddlReceiptPrinters.TabIndex = 7;
            this.ddlReceiptPrinters.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlReceiptPrinters_SelectedIndexChanged);             
            //             
            // ddlInvoicePrinters             
            //             
            this.ddlInvoicePrinters.DropDownAnimationEnabled = false;
            this.ddlInvoicePrinters.EnableMouseWheel = false;
            this.ddlInvoicePrinters.Location = new System.Drawing.Point(113, 45);
            this.ddlInvoicePrinters.Name = "ddlInvoicePrinters";
            this.ddlInvoicePrinters.Size = new System.Drawing.Size(210, 20);
            this.ddlInvoicePrinters.SortStyle = Telerik.WinControls.Enumerations.SortStyle.None;
            this.ddlInvoicePrinters.TabIndex = 5;
            this.ddlInvoicePrinters.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlInvoicePrinters_SelectedIndexChanged);             
            //             
            // radLabel7             
            //             
            this.radLabel7.Location = new System.Drawing.Point(28, 72);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(80, 18);
            this.radLabel7.TabIndex = 6;
            this.radLabel7.Text = "Receipt Printer";             
            //             
            // radLabel6             
            //             
            this.radLabel6.Location = new System.Drawing.Point(28, 96);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(76, 18);
            this.radLabel6.TabIndex = 5;
            this.radLabel6.Text = "Report Printer";             
            //             
            // radLabel5             
            //             
            this.radLabel5.Location = new System.Drawing.Point(28, 48);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(78, 18);
            this.radLabel5.TabIndex = 4;
            this.radLabel5.Text = "Invoice Printer";             
            // 
            // frmLogin 
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(351, 425);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.radGroupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLogin";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login to Daltedor System";
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSystemName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdAddNewSite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdOtherMachine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrintStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrinterServiceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlGeneralPrinters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlReceiptPrinters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlInvoicePrinters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadButton btnLogin;
        private Telerik.WinControls.UI.RadTextBox txtPassword;
        private Telerik.WinControls.UI.RadTextBox txtUsername;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadDropDownList ddlSites;
        private Telerik.WinControls.UI.RadButton cmdAddNewSite;
        private Telerik.WinControls.UI.RadLabel lblSystemName;
        private Telerik.WinControls.UI.RadLabel lblMessage;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadLabel radLabel5;
        private Telerik.WinControls.UI.RadLabel radLabel7;
        private Telerik.WinControls.UI.RadLabel radLabel6;
        private Telerik.WinControls.UI.RadDropDownList ddlGeneralPrinters;
        private Telerik.WinControls.UI.RadDropDownList ddlReceiptPrinters;
        private Telerik.WinControls.UI.RadDropDownList ddlInvoicePrinters;
        private Telerik.WinControls.UI.RadLabel radLabel8;
        private Telerik.WinControls.UI.RadLabel lblPrinterServiceStatus;
        private Telerik.WinControls.UI.RadLabel lblPrintStatus;
        private Telerik.WinControls.UI.RadButton cmdRefresh;

        private Telerik.WinControls.UI.RadButton cmdOtherMachine;
    }
}
