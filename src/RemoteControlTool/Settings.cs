/*
 * A Windows Forms dialog for editing the values stored in Program.ProgramSettings and
 * Program.Culture. The constructor builds the controls, fills them from those two static values
 * and replaces the German designer texts with localized strings. OK first checks the
 * comma-separated suffix box, then writes every control back and closes. Cancel closes without
 * writing anything, so the stored settings stay as they were. The caller can tell the two paths
 * apart by DialogResult, which stays Cancel unless OK succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RemoteControlTool
{
    /// <summary>
    /// Das Fenster mit den Einstellungen.
    /// </summary>
    public class Settings : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The designer limits this to 1 through 65535, and the value is cast to int when saved.
        /// </summary>
        private NumericUpDown numRemotePort;
        private Label labRemotePort;
        private Label labRemoteIpAddress;
        private Label labSuffixChars;
        /// <summary>
        /// Holds the send suffix as decimal byte values separated by commas, at most 20 characters.
        /// </summary>
        private TextBox txtSuffixChars;
        private Button cmdOk;
        private Button cmdCancel;
        private TextBox txtPreDefCommand1;
        private Label labPreDefCommand1;
        private Label labPreDefCommand2;
        private TextBox txtPreDefCommand2;
        private Label labPreDefParameter1;
        private TextBox txtPreDefParameter1;
        private Label labPreDefParameter2;
        private TextBox txtPreDefParameter2;
        private System.Windows.Forms.CheckBox chkSelectAllParam1;
        private GroupBox grpCommand1;
        private GroupBox grpConnection;
        private GroupBox grpCommand2;
        private CheckBox chkSelectAllParam2;
        private GroupBox grpSettings;
        private CheckBox chkShowTerminal;
        private TextBox txtParam1Description;
        private Label labParam1Description;
        private TextBox txtParam2Description;
        private Label labParam2Description;
        private ComboBox cboFunctionKeyCommand1;
        private ComboBox cboFunctionKeyCommand2;
        private Label labLanguage;
        private ComboBox cboLanguage;
        private Label labFunctionKey1;
        private Label labFunctionKey2;
        /// <summary>
        /// Its Text goes through IPAddress.Parse when saved, so it must hold a readable address
        /// then.
        /// </summary>
        private GALSAZA.Core.UI.Controls.IPAddressControl ipAddress;
        private Label labDate;
        private Label labVersion;
        private GroupBox grpInformation;

        /// <summary>
        /// Für die Ausführung benötigte Daten zur Umwandlung freigeben.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            // disposing is false when called from a finalizer, and then the managed container must
            // not be touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Das Fenster initialisieren.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.numRemotePort = new System.Windows.Forms.NumericUpDown();
            this.labRemotePort = new System.Windows.Forms.Label();
            this.labRemoteIpAddress = new System.Windows.Forms.Label();
            this.labSuffixChars = new System.Windows.Forms.Label();
            this.txtSuffixChars = new System.Windows.Forms.TextBox();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.txtPreDefCommand1 = new System.Windows.Forms.TextBox();
            this.labPreDefCommand1 = new System.Windows.Forms.Label();
            this.labPreDefCommand2 = new System.Windows.Forms.Label();
            this.txtPreDefCommand2 = new System.Windows.Forms.TextBox();
            this.labPreDefParameter1 = new System.Windows.Forms.Label();
            this.txtPreDefParameter1 = new System.Windows.Forms.TextBox();
            this.labPreDefParameter2 = new System.Windows.Forms.Label();
            this.txtPreDefParameter2 = new System.Windows.Forms.TextBox();
            this.chkSelectAllParam1 = new System.Windows.Forms.CheckBox();
            this.grpCommand1 = new System.Windows.Forms.GroupBox();
            this.labFunctionKey1 = new System.Windows.Forms.Label();
            this.cboFunctionKeyCommand1 = new System.Windows.Forms.ComboBox();
            this.txtParam1Description = new System.Windows.Forms.TextBox();
            this.labParam1Description = new System.Windows.Forms.Label();
            this.grpConnection = new System.Windows.Forms.GroupBox();
            this.ipAddress = new GALSAZA.Core.UI.Controls.IPAddressControl();
            this.grpCommand2 = new System.Windows.Forms.GroupBox();
            this.labFunctionKey2 = new System.Windows.Forms.Label();
            this.cboFunctionKeyCommand2 = new System.Windows.Forms.ComboBox();
            this.txtParam2Description = new System.Windows.Forms.TextBox();
            this.labParam2Description = new System.Windows.Forms.Label();
            this.chkSelectAllParam2 = new System.Windows.Forms.CheckBox();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.labDate = new System.Windows.Forms.Label();
            this.labVersion = new System.Windows.Forms.Label();
            this.labLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.chkShowTerminal = new System.Windows.Forms.CheckBox();
            this.grpInformation = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numRemotePort)).BeginInit();
            this.grpCommand1.SuspendLayout();
            this.grpConnection.SuspendLayout();
            this.grpCommand2.SuspendLayout();
            this.grpSettings.SuspendLayout();
            this.grpInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // numRemotePort
            // 
            this.numRemotePort.Location = new System.Drawing.Point(179, 33);
            this.numRemotePort.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.numRemotePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numRemotePort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRemotePort.Name = "numRemotePort";
            this.numRemotePort.Size = new System.Drawing.Size(125, 20);
            this.numRemotePort.TabIndex = 0;
            this.numRemotePort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labRemotePort
            // 
            this.labRemotePort.AutoSize = true;
            this.labRemotePort.Location = new System.Drawing.Point(21, 33);
            this.labRemotePort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labRemotePort.Name = "labRemotePort";
            this.labRemotePort.Size = new System.Drawing.Size(90, 13);
            this.labRemotePort.TabIndex = 1;
            this.labRemotePort.Text = "Remote TCP-Port";
            // 
            // labRemoteIpAddress
            // 
            this.labRemoteIpAddress.AutoSize = true;
            this.labRemoteIpAddress.Location = new System.Drawing.Point(21, 69);
            this.labRemoteIpAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labRemoteIpAddress.Name = "labRemoteIpAddress";
            this.labRemoteIpAddress.Size = new System.Drawing.Size(98, 13);
            this.labRemoteIpAddress.TabIndex = 3;
            this.labRemoteIpAddress.Text = "Remote IP-Adresse";
            // 
            // labSuffixChars
            // 
            this.labSuffixChars.AutoSize = true;
            this.labSuffixChars.Location = new System.Drawing.Point(21, 101);
            this.labSuffixChars.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labSuffixChars.Name = "labSuffixChars";
            this.labSuffixChars.Size = new System.Drawing.Size(98, 13);
            this.labSuffixChars.TabIndex = 5;
            this.labSuffixChars.Text = "Endezeichen Suffix";
            // 
            // txtSuffixChars
            // 
            this.txtSuffixChars.Location = new System.Drawing.Point(179, 97);
            this.txtSuffixChars.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSuffixChars.MaxLength = 20;
            this.txtSuffixChars.Name = "txtSuffixChars";
            this.txtSuffixChars.Size = new System.Drawing.Size(177, 20);
            this.txtSuffixChars.TabIndex = 4;
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(532, 350);
            this.cmdOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(115, 34);
            this.cmdOk.TabIndex = 6;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(655, 350);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(115, 34);
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Abbrechen";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // txtPreDefCommand1
            // 
            this.txtPreDefCommand1.Location = new System.Drawing.Point(179, 23);
            this.txtPreDefCommand1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPreDefCommand1.MaxLength = 256;
            this.txtPreDefCommand1.Name = "txtPreDefCommand1";
            this.txtPreDefCommand1.Size = new System.Drawing.Size(177, 20);
            this.txtPreDefCommand1.TabIndex = 8;
            // 
            // labPreDefCommand1
            // 
            this.labPreDefCommand1.AutoSize = true;
            this.labPreDefCommand1.Location = new System.Drawing.Point(21, 27);
            this.labPreDefCommand1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labPreDefCommand1.Name = "labPreDefCommand1";
            this.labPreDefCommand1.Size = new System.Drawing.Size(60, 13);
            this.labPreDefCommand1.TabIndex = 9;
            this.labPreDefCommand1.Text = "Kommando";
            // 
            // labPreDefCommand2
            // 
            this.labPreDefCommand2.AutoSize = true;
            this.labPreDefCommand2.Location = new System.Drawing.Point(21, 27);
            this.labPreDefCommand2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labPreDefCommand2.Name = "labPreDefCommand2";
            this.labPreDefCommand2.Size = new System.Drawing.Size(60, 13);
            this.labPreDefCommand2.TabIndex = 11;
            this.labPreDefCommand2.Text = "Kommando";
            // 
            // txtPreDefCommand2
            // 
            this.txtPreDefCommand2.Location = new System.Drawing.Point(179, 23);
            this.txtPreDefCommand2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPreDefCommand2.MaxLength = 256;
            this.txtPreDefCommand2.Name = "txtPreDefCommand2";
            this.txtPreDefCommand2.Size = new System.Drawing.Size(177, 20);
            this.txtPreDefCommand2.TabIndex = 10;
            // 
            // labPreDefParameter1
            // 
            this.labPreDefParameter1.AutoSize = true;
            this.labPreDefParameter1.Location = new System.Drawing.Point(21, 57);
            this.labPreDefParameter1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labPreDefParameter1.Name = "labPreDefParameter1";
            this.labPreDefParameter1.Size = new System.Drawing.Size(75, 13);
            this.labPreDefParameter1.TabIndex = 13;
            this.labPreDefParameter1.Text = "Parameterwert";
            // 
            // txtPreDefParameter1
            // 
            this.txtPreDefParameter1.Location = new System.Drawing.Point(179, 53);
            this.txtPreDefParameter1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPreDefParameter1.MaxLength = 256;
            this.txtPreDefParameter1.Name = "txtPreDefParameter1";
            this.txtPreDefParameter1.Size = new System.Drawing.Size(177, 20);
            this.txtPreDefParameter1.TabIndex = 12;
            // 
            // labPreDefParameter2
            // 
            this.labPreDefParameter2.AutoSize = true;
            this.labPreDefParameter2.Location = new System.Drawing.Point(21, 57);
            this.labPreDefParameter2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labPreDefParameter2.Name = "labPreDefParameter2";
            this.labPreDefParameter2.Size = new System.Drawing.Size(75, 13);
            this.labPreDefParameter2.TabIndex = 15;
            this.labPreDefParameter2.Text = "Parameterwert";
            // 
            // txtPreDefParameter2
            // 
            this.txtPreDefParameter2.Location = new System.Drawing.Point(179, 53);
            this.txtPreDefParameter2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPreDefParameter2.MaxLength = 256;
            this.txtPreDefParameter2.Name = "txtPreDefParameter2";
            this.txtPreDefParameter2.Size = new System.Drawing.Size(177, 20);
            this.txtPreDefParameter2.TabIndex = 14;
            // 
            // chkSelectAllParam1
            // 
            this.chkSelectAllParam1.AutoSize = true;
            this.chkSelectAllParam1.Location = new System.Drawing.Point(25, 146);
            this.chkSelectAllParam1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSelectAllParam1.Name = "chkSelectAllParam1";
            this.chkSelectAllParam1.Size = new System.Drawing.Size(243, 17);
            this.chkSelectAllParam1.TabIndex = 16;
            this.chkSelectAllParam1.Text = "Parameterwert nach Sendevorgang markieren";
            this.chkSelectAllParam1.UseVisualStyleBackColor = true;
            // 
            // grpCommand1
            // 
            this.grpCommand1.Controls.Add(this.labFunctionKey1);
            this.grpCommand1.Controls.Add(this.cboFunctionKeyCommand1);
            this.grpCommand1.Controls.Add(this.txtParam1Description);
            this.grpCommand1.Controls.Add(this.labParam1Description);
            this.grpCommand1.Controls.Add(this.chkSelectAllParam1);
            this.grpCommand1.Controls.Add(this.txtPreDefCommand1);
            this.grpCommand1.Controls.Add(this.labPreDefCommand1);
            this.grpCommand1.Controls.Add(this.txtPreDefParameter1);
            this.grpCommand1.Controls.Add(this.labPreDefParameter1);
            this.grpCommand1.Location = new System.Drawing.Point(4, 159);
            this.grpCommand1.Margin = new System.Windows.Forms.Padding(4);
            this.grpCommand1.Name = "grpCommand1";
            this.grpCommand1.Padding = new System.Windows.Forms.Padding(4);
            this.grpCommand1.Size = new System.Drawing.Size(375, 182);
            this.grpCommand1.TabIndex = 17;
            this.grpCommand1.TabStop = false;
            this.grpCommand1.Text = "Kommando 1";
            // 
            // labFunctionKey1
            // 
            this.labFunctionKey1.AutoSize = true;
            this.labFunctionKey1.Location = new System.Drawing.Point(21, 117);
            this.labFunctionKey1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labFunctionKey1.Name = "labFunctionKey1";
            this.labFunctionKey1.Size = new System.Drawing.Size(76, 13);
            this.labFunctionKey1.TabIndex = 20;
            this.labFunctionKey1.Text = "Funktionstaste";
            // 
            // cboFunctionKeyCommand1
            // 
            this.cboFunctionKeyCommand1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFunctionKeyCommand1.FormattingEnabled = true;
            this.cboFunctionKeyCommand1.Items.AddRange(new object[] {
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cboFunctionKeyCommand1.Location = new System.Drawing.Point(179, 113);
            this.cboFunctionKeyCommand1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboFunctionKeyCommand1.Name = "cboFunctionKeyCommand1";
            this.cboFunctionKeyCommand1.Size = new System.Drawing.Size(177, 24);
            this.cboFunctionKeyCommand1.TabIndex = 19;
            // 
            // txtParam1Description
            // 
            this.txtParam1Description.Location = new System.Drawing.Point(179, 82);
            this.txtParam1Description.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtParam1Description.MaxLength = 20;
            this.txtParam1Description.Name = "txtParam1Description";
            this.txtParam1Description.Size = new System.Drawing.Size(177, 20);
            this.txtParam1Description.TabIndex = 17;
            // 
            // labParam1Description
            // 
            this.labParam1Description.AutoSize = true;
            this.labParam1Description.Location = new System.Drawing.Point(21, 86);
            this.labParam1Description.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labParam1Description.Name = "labParam1Description";
            this.labParam1Description.Size = new System.Drawing.Size(66, 13);
            this.labParam1Description.TabIndex = 18;
            this.labParam1Description.Text = "Beschriftung";
            // 
            // grpConnection
            // 
            this.grpConnection.Controls.Add(this.ipAddress);
            this.grpConnection.Controls.Add(this.labRemotePort);
            this.grpConnection.Controls.Add(this.numRemotePort);
            this.grpConnection.Controls.Add(this.labRemoteIpAddress);
            this.grpConnection.Controls.Add(this.txtSuffixChars);
            this.grpConnection.Controls.Add(this.labSuffixChars);
            this.grpConnection.Location = new System.Drawing.Point(392, 15);
            this.grpConnection.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpConnection.Name = "grpConnection";
            this.grpConnection.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpConnection.Size = new System.Drawing.Size(377, 137);
            this.grpConnection.TabIndex = 18;
            this.grpConnection.TabStop = false;
            this.grpConnection.Text = "Verbindungseinstellungen";
            // 
            // ipAddress
            // 
            this.ipAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ipAddress.Location = new System.Drawing.Point(179, 65);
            this.ipAddress.Margin = new System.Windows.Forms.Padding(4);
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.Size = new System.Drawing.Size(177, 20);
            this.ipAddress.TabIndex = 6;
            this.ipAddress.Text = "0.0.0.0";
            // 
            // grpCommand2
            // 
            this.grpCommand2.Controls.Add(this.labFunctionKey2);
            this.grpCommand2.Controls.Add(this.cboFunctionKeyCommand2);
            this.grpCommand2.Controls.Add(this.txtParam2Description);
            this.grpCommand2.Controls.Add(this.labParam2Description);
            this.grpCommand2.Controls.Add(this.chkSelectAllParam2);
            this.grpCommand2.Controls.Add(this.labPreDefCommand2);
            this.grpCommand2.Controls.Add(this.txtPreDefCommand2);
            this.grpCommand2.Controls.Add(this.txtPreDefParameter2);
            this.grpCommand2.Controls.Add(this.labPreDefParameter2);
            this.grpCommand2.Location = new System.Drawing.Point(392, 159);
            this.grpCommand2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpCommand2.Name = "grpCommand2";
            this.grpCommand2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpCommand2.Size = new System.Drawing.Size(377, 182);
            this.grpCommand2.TabIndex = 19;
            this.grpCommand2.TabStop = false;
            this.grpCommand2.Text = "Kommando 2";
            // 
            // labFunctionKey2
            // 
            this.labFunctionKey2.AutoSize = true;
            this.labFunctionKey2.Location = new System.Drawing.Point(21, 116);
            this.labFunctionKey2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labFunctionKey2.Name = "labFunctionKey2";
            this.labFunctionKey2.Size = new System.Drawing.Size(76, 13);
            this.labFunctionKey2.TabIndex = 21;
            this.labFunctionKey2.Text = "Funktionstaste";
            // 
            // cboFunctionKeyCommand2
            // 
            this.cboFunctionKeyCommand2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFunctionKeyCommand2.FormattingEnabled = true;
            this.cboFunctionKeyCommand2.Items.AddRange(new object[] {
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cboFunctionKeyCommand2.Location = new System.Drawing.Point(179, 112);
            this.cboFunctionKeyCommand2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboFunctionKeyCommand2.Name = "cboFunctionKeyCommand2";
            this.cboFunctionKeyCommand2.Size = new System.Drawing.Size(177, 24);
            this.cboFunctionKeyCommand2.TabIndex = 20;
            // 
            // txtParam2Description
            // 
            this.txtParam2Description.Location = new System.Drawing.Point(179, 82);
            this.txtParam2Description.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtParam2Description.MaxLength = 20;
            this.txtParam2Description.Name = "txtParam2Description";
            this.txtParam2Description.Size = new System.Drawing.Size(177, 20);
            this.txtParam2Description.TabIndex = 18;
            // 
            // labParam2Description
            // 
            this.labParam2Description.AutoSize = true;
            this.labParam2Description.Location = new System.Drawing.Point(21, 86);
            this.labParam2Description.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labParam2Description.Name = "labParam2Description";
            this.labParam2Description.Size = new System.Drawing.Size(66, 13);
            this.labParam2Description.TabIndex = 19;
            this.labParam2Description.Text = "Beschriftung";
            // 
            // chkSelectAllParam2
            // 
            this.chkSelectAllParam2.AutoSize = true;
            this.chkSelectAllParam2.Location = new System.Drawing.Point(25, 145);
            this.chkSelectAllParam2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSelectAllParam2.Name = "chkSelectAllParam2";
            this.chkSelectAllParam2.Size = new System.Drawing.Size(243, 17);
            this.chkSelectAllParam2.TabIndex = 17;
            this.chkSelectAllParam2.Text = "Parameterwert nach Sendevorgang markieren";
            this.chkSelectAllParam2.UseVisualStyleBackColor = true;
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.labLanguage);
            this.grpSettings.Controls.Add(this.cboLanguage);
            this.grpSettings.Controls.Add(this.chkShowTerminal);
            this.grpSettings.Location = new System.Drawing.Point(4, 9);
            this.grpSettings.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.grpSettings.Size = new System.Drawing.Size(375, 91);
            this.grpSettings.TabIndex = 20;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Programmeinstellungen";
            // 
            // labDate
            // 
            this.labDate.AutoSize = true;
            this.labDate.Location = new System.Drawing.Point(176, 22);
            this.labDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labDate.Name = "labDate";
            this.labDate.Size = new System.Drawing.Size(64, 13);
            this.labDate.TabIndex = 23;
            this.labDate.Text = "Erstelldatum";
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.Location = new System.Drawing.Point(22, 22);
            this.labVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(42, 13);
            this.labVersion.TabIndex = 22;
            this.labVersion.Text = "Version";
            // 
            // labLanguage
            // 
            this.labLanguage.AutoSize = true;
            this.labLanguage.Location = new System.Drawing.Point(21, 37);
            this.labLanguage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labLanguage.Name = "labLanguage";
            this.labLanguage.Size = new System.Drawing.Size(92, 13);
            this.labLanguage.TabIndex = 21;
            this.labLanguage.Text = "Programmsprache";
            // 
            // cboLanguage
            // 
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Items.AddRange(new object[] {
            "Deutsch",
            "English"});
            this.cboLanguage.Location = new System.Drawing.Point(176, 33);
            this.cboLanguage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(177, 24);
            this.cboLanguage.TabIndex = 20;
            // 
            // chkShowTerminal
            // 
            this.chkShowTerminal.AutoSize = true;
            this.chkShowTerminal.Location = new System.Drawing.Point(25, 68);
            this.chkShowTerminal.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkShowTerminal.Name = "chkShowTerminal";
            this.chkShowTerminal.Size = new System.Drawing.Size(112, 17);
            this.chkShowTerminal.TabIndex = 0;
            this.chkShowTerminal.Text = "Terminal anzeigen";
            this.chkShowTerminal.UseVisualStyleBackColor = true;
            // 
            // grpInformation
            // 
            this.grpInformation.Controls.Add(this.labDate);
            this.grpInformation.Controls.Add(this.labVersion);
            this.grpInformation.Location = new System.Drawing.Point(4, 107);
            this.grpInformation.Name = "grpInformation";
            this.grpInformation.Size = new System.Drawing.Size(375, 45);
            this.grpInformation.TabIndex = 21;
            this.grpInformation.TabStop = false;
            this.grpInformation.Text = "Information";
            // 
            // Settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(785, 395);
            this.Controls.Add(this.grpInformation);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.grpCommand2);
            this.Controls.Add(this.grpConnection);
            this.Controls.Add(this.grpCommand1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.Name = "Settings";
            this.Text = "Voreinstellungen";
            ((System.ComponentModel.ISupportInitialize)(this.numRemotePort)).EndInit();
            this.grpCommand1.ResumeLayout(false);
            this.grpCommand1.PerformLayout();
            this.grpConnection.ResumeLayout(false);
            this.grpConnection.PerformLayout();
            this.grpCommand2.ResumeLayout(false);
            this.grpCommand2.PerformLayout();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.grpInformation.ResumeLayout(false);
            this.grpInformation.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Ein neues Fenster für die Einstellungen erstellen.
        /// </summary>
        public Settings()
        {
            // InitializeComponent must come first because SettingsToDialog writes into the
            // controls it creates; the other order throws NullReferenceException.
            InitializeComponent();
            SettingsToDialog();
            // Closing by Cancel or by the window frame leaves this Cancel in place; only a
            // successful OK changes it.
            DialogResult = DialogResult.Cancel;
            // Runs last so the localized texts overwrite the designer's German ones.
            UpdateLanguage();
        }

        /// <summary>
        /// Die Übersetzung der Labels und Einstellungen aktualisieren.
        /// </summary>
        private void UpdateLanguage()
        {
            // Both command groups look up the same keys, such as "Command" and "ParameterValue",
            // so they show identical labels.
            Text = Program.GetStringResource("Settings");
            grpSettings.Text = Program.GetStringResource("ProgramSettings");
            labLanguage.Text = Program.GetStringResource("ProgramLanguage");
            chkShowTerminal.Text = Program.GetStringResource("ShowTerminal");
            // Produces "<localized Version>: V<Application.ProductVersion>".
            labVersion.Text = String.Format("{0}: V{1}", Program.GetStringResource("Version"), Application.ProductVersion);
            labDate.Text = String.Format("{0}: {1}",Program.GetStringResource("BuildDate"),Program.BUILD_DATE);
            grpConnection.Text = Program.GetStringResource("ConnectionSettings");
            labRemotePort.Text = Program.GetStringResource("RemoteTcpPort");
            labRemoteIpAddress.Text = Program.GetStringResource("RemoteTcpAddress");
            labSuffixChars.Text = Program.GetStringResource("EndCharacterSuffix");
            grpCommand1.Text = Program.GetStringResource("Command1");
            labPreDefCommand1.Text = Program.GetStringResource("Command");
            labPreDefParameter1.Text = Program.GetStringResource("ParameterValue");
            labParam1Description.Text = Program.GetStringResource("Description");
            labFunctionKey1.Text = Program.GetStringResource("FunctionKey");
            chkSelectAllParam1.Text = Program.GetStringResource("SelectParameterValueAfterSend");
            grpCommand2.Text = Program.GetStringResource("Command2");
            labPreDefCommand2.Text = Program.GetStringResource("Command");
            labPreDefParameter2.Text = Program.GetStringResource("ParameterValue");
            labParam2Description.Text = Program.GetStringResource("Description");
            labFunctionKey2.Text = Program.GetStringResource("FunctionKey");
            chkSelectAllParam2.Text = Program.GetStringResource("SelectParameterValueAfterSend");
            cmdOk.Text = Program.GetStringResource("Ok");
            cmdCancel.Text = Program.GetStringResource("Cancel");
        }

        /// <summary>
        /// Die Einstellungen des Programms in das Fenster übertragen.
        /// </summary>
        private void SettingsToDialog()
        {
            // The stored Port must lie in the control's range of 1 to 65535; otherwise setting
            // Value throws ArgumentOutOfRangeException and the dialog cannot be built.
            numRemotePort.Value = Program.ProgramSettings.Port;
            // A missing address (null) shows as 0.0.0.0.
            ipAddress.Text = Convert.ToString(Program.ProgramSettings.RemoteNetworkAddress);
            // Joins the bytes into the format that DialogToSettings reads back: {13, 10} gives
            // "13,10". A comma goes before every byte except the first, because the box is empty
            // only before the first one. An empty array leaves the box empty.
            foreach(byte character in Program.ProgramSettings.ControlSuffixSend)
            {
                if (txtSuffixChars.Text.Length > 0) 
                    txtSuffixChars.Text += ",";
                txtSuffixChars.Text += character.ToString();
            }

            txtPreDefCommand1.Text = Program.ProgramSettings.PreDefCommand1;
            txtPreDefCommand2.Text = Program.ProgramSettings.PreDefCommand2;
            txtPreDefParameter1.Text = Program.ProgramSettings.PreDefParameter1;
            txtPreDefParameter2.Text = Program.ProgramSettings.PreDefParameter2;
            chkSelectAllParam1.Checked = Program.ProgramSettings.SelectAllParam1;
            chkSelectAllParam2.Checked = Program.ProgramSettings.SelectAllParam2;
            chkShowTerminal.Checked = Program.ProgramSettings.ShowTerminal;
            txtParam1Description.Text = Program.ProgramSettings.DescriptionCommand1;
            txtParam2Description.Text = Program.ProgramSettings.DescriptionCommand2;
            cboFunctionKeyCommand1.Text = Program.ProgramSettings.FunctionKeyCommand1;
            cboFunctionKeyCommand2.Text = Program.ProgramSettings.FunctionKeyCommand2;
            // Only a culture whose name is exactly "de" selects Deutsch; "de-DE" or any other name
            // selects English.
            cboLanguage.Text = Program.Culture.ToString() == "de" ? "Deutsch" : "English";
        }

        /// <summary>
        /// Alle eingegebenen Einstellungen in das Programm übertragen.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            // A suffix part that is no decimal number from 0 to 255 keeps the dialog open, with
            // nothing taken over, and puts the cursor into the suffix box.
            byte suffixByte;
            // All returns true for no parts at all, so an empty box passes. suffixByte only
            // receives the parse results and is discarded. Byte.TryParse rejects "256", "-1" and
            // "a" but accepts surrounding spaces, as in " 10".
            if (!txtSuffixChars.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).All(part => Byte.TryParse(part, out suffixByte)))
            {
                txtSuffixChars.Focus();
                return;
            }
            // Set before the settings are written, so the caller sees OK once the form has closed.
            DialogResult = DialogResult.OK;
            DialogToSettings();
            this.Close();
        }

        /// <summary>
        /// Copies each control back into Program.ProgramSettings and sets Program.Culture. It is
        /// reached only from cmdOk_Click, after the suffix check.
        /// </summary>
        private void DialogToSettings()
        {
            Program.ProgramSettings.Port = (int)numRemotePort.Value;
            // IPAddress.Parse throws FormatException on text that is not an address, and then none
            // of the settings after Port are written.
            Program.ProgramSettings.RemoteNetworkAddress = System.Net.IPAddress.Parse(ipAddress.Text);
            // The reverse of the display format: "13,10" gives {13, 10}. Empty entries are
            // dropped, so "13,,10" also gives two bytes, and an empty box gives an empty suffix.
            // Each part must be a decimal number from 0 to 255 for Byte.Parse; cmdOk_Click checks
            // that first.
            string[] parts = txtSuffixChars.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Assigns a new array sized to the part count, so the old suffix is replaced entirely
            // and not merged.
            Program.ProgramSettings.ControlSuffixSend = new byte[parts.Length];
            for (int index = 0; index < parts.Length;index++)
            {
                Program.ProgramSettings.ControlSuffixSend[index] = Byte.Parse(parts[index]);
            }
            Program.ProgramSettings.PreDefCommand1 = txtPreDefCommand1.Text;
            Program.ProgramSettings.PreDefCommand2 = txtPreDefCommand2.Text;
            Program.ProgramSettings.PreDefParameter1 = txtPreDefParameter1.Text;
            Program.ProgramSettings.PreDefParameter2 = txtPreDefParameter2.Text;
            Program.ProgramSettings.SelectAllParam1 = chkSelectAllParam1.Checked;
            Program.ProgramSettings.SelectAllParam2 = chkSelectAllParam2.Checked;
            Program.ProgramSettings.ShowTerminal = chkShowTerminal.Checked;
            Program.ProgramSettings.DescriptionCommand1 = txtParam1Description.Text;
            Program.ProgramSettings.DescriptionCommand2 = txtParam2Description.Text;
            Program.ProgramSettings.FunctionKeyCommand1 = cboFunctionKeyCommand1.Text;
            Program.ProgramSettings.FunctionKeyCommand2 = cboFunctionKeyCommand2.Text;
            // Any text other than "Deutsch", including an empty one when nothing is selected,
            // chooses "en".
            if (cboLanguage.Text == "Deutsch")
                Program.Culture = new System.Globalization.CultureInfo("de");
            else
                Program.Culture = new System.Globalization.CultureInfo("en");
        }

        /// <summary>
        /// Änderungen verwerfen und den Vorgang abbrechen.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // DialogToSettings is skipped, so nothing is saved and DialogResult keeps the Cancel
            // set in the constructor.
            this.Close();
        }
    }
}
