/*
 * Lets the user send a typed ASCII command, or one of two preset commands, through a client
 * connection, and logs each sent line with "> " and each reply with "< " in a read-only terminal
 * box. Settings flow into the controls through SettingsToWindow at construction and again after
 * the settings dialog returns OK. The edited command and parameter texts flow back through
 * WindowToSettings before the dialog opens and when the window closes. The client connects on
 * Load, and is disposed and connected again after new settings are accepted. Send buttons and
 * function keys work only while the client reports a connection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RemoteControlTool
{
    /// <summary>
    /// Das Hauptfenster: sendet Kommandos an das Gerät und zeigt seine Antworten.
    /// </summary>
    public class Main : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labConnectionState;
        private Button cmdSettings;
        private GroupBox grpCommand;
        private TextBox txtCommand;
        private Button cmdSendCommand;
        private GroupBox grpCommand1;
        private Label labParameter1;
        private TextBox txtParameter1;
        private Button cmdSendCommand1;
        private GroupBox grpCommand2;
        private Label labParameter2;
        private TextBox txtParameter2;
        private Button cmdSendCommand2;
        /// <summary>
        /// Hidden when the ShowTerminal setting is off, in which case the window is shortened to
        /// end below the command groups.
        /// </summary>
        private TextBox txtTerminal;

        /// <summary>
        /// Die Verbindung zum Gerät; ihre Ereignisse kommen aus dem Lese-Thread.
        /// </summary>
        private readonly CClient client = new CClient();

        /// <summary>
        /// Für die Ausführung benötigte Daten zur Umwandlung freigeben.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.labConnectionState = new System.Windows.Forms.Label();
            this.cmdSettings = new System.Windows.Forms.Button();
            this.grpCommand = new System.Windows.Forms.GroupBox();
            this.txtCommand = new System.Windows.Forms.TextBox();
            this.cmdSendCommand = new System.Windows.Forms.Button();
            this.grpCommand1 = new System.Windows.Forms.GroupBox();
            this.labParameter1 = new System.Windows.Forms.Label();
            this.txtParameter1 = new System.Windows.Forms.TextBox();
            this.cmdSendCommand1 = new System.Windows.Forms.Button();
            this.grpCommand2 = new System.Windows.Forms.GroupBox();
            this.labParameter2 = new System.Windows.Forms.Label();
            this.txtParameter2 = new System.Windows.Forms.TextBox();
            this.cmdSendCommand2 = new System.Windows.Forms.Button();
            this.txtTerminal = new System.Windows.Forms.TextBox();
            this.grpCommand.SuspendLayout();
            this.grpCommand1.SuspendLayout();
            this.grpCommand2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labConnectionState
            // 
            this.labConnectionState.AutoSize = true;
            this.labConnectionState.Location = new System.Drawing.Point(12, 14);
            this.labConnectionState.Name = "labConnectionState";
            this.labConnectionState.Size = new System.Drawing.Size(80, 13);
            this.labConnectionState.TabIndex = 0;
            this.labConnectionState.Text = "Nicht verbunden";
            // 
            // cmdSettings
            // 
            this.cmdSettings.Location = new System.Drawing.Point(433, 7);
            this.cmdSettings.Name = "cmdSettings";
            this.cmdSettings.Size = new System.Drawing.Size(115, 28);
            this.cmdSettings.TabIndex = 5;
            this.cmdSettings.Text = "Voreinstellungen";
            this.cmdSettings.UseVisualStyleBackColor = true;
            this.cmdSettings.Click += new System.EventHandler(this.cmdSettings_Click);
            // 
            // grpCommand
            // 
            this.grpCommand.Controls.Add(this.txtCommand);
            this.grpCommand.Controls.Add(this.cmdSendCommand);
            this.grpCommand.Location = new System.Drawing.Point(12, 43);
            this.grpCommand.Name = "grpCommand";
            this.grpCommand.Size = new System.Drawing.Size(536, 60);
            this.grpCommand.TabIndex = 1;
            this.grpCommand.TabStop = false;
            this.grpCommand.Text = "Kommando";
            // 
            // txtCommand
            // 
            this.txtCommand.Location = new System.Drawing.Point(15, 25);
            this.txtCommand.MaxLength = 256;
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new System.Drawing.Size(385, 20);
            this.txtCommand.TabIndex = 0;
            // 
            // cmdSendCommand
            // 
            this.cmdSendCommand.Location = new System.Drawing.Point(415, 20);
            this.cmdSendCommand.Name = "cmdSendCommand";
            this.cmdSendCommand.Size = new System.Drawing.Size(105, 28);
            this.cmdSendCommand.TabIndex = 1;
            this.cmdSendCommand.Text = "Senden";
            this.cmdSendCommand.UseVisualStyleBackColor = true;
            this.cmdSendCommand.Click += new System.EventHandler(this.cmdSendCommand_Click);
            // 
            // grpCommand1
            // 
            this.grpCommand1.Controls.Add(this.labParameter1);
            this.grpCommand1.Controls.Add(this.txtParameter1);
            this.grpCommand1.Controls.Add(this.cmdSendCommand1);
            this.grpCommand1.Location = new System.Drawing.Point(12, 111);
            this.grpCommand1.Name = "grpCommand1";
            this.grpCommand1.Size = new System.Drawing.Size(264, 105);
            this.grpCommand1.TabIndex = 2;
            this.grpCommand1.TabStop = false;
            this.grpCommand1.Text = "Kommando 1";
            // 
            // labParameter1
            // 
            this.labParameter1.AutoSize = true;
            this.labParameter1.Location = new System.Drawing.Point(15, 22);
            this.labParameter1.Name = "labParameter1";
            this.labParameter1.Size = new System.Drawing.Size(75, 13);
            this.labParameter1.TabIndex = 0;
            this.labParameter1.Text = "Parameterwert";
            // 
            // txtParameter1
            // 
            this.txtParameter1.Location = new System.Drawing.Point(15, 40);
            this.txtParameter1.MaxLength = 256;
            this.txtParameter1.Name = "txtParameter1";
            this.txtParameter1.Size = new System.Drawing.Size(234, 20);
            this.txtParameter1.TabIndex = 1;
            // 
            // cmdSendCommand1
            // 
            this.cmdSendCommand1.Location = new System.Drawing.Point(144, 68);
            this.cmdSendCommand1.Name = "cmdSendCommand1";
            this.cmdSendCommand1.Size = new System.Drawing.Size(105, 28);
            this.cmdSendCommand1.TabIndex = 2;
            this.cmdSendCommand1.Text = "Senden";
            this.cmdSendCommand1.UseVisualStyleBackColor = true;
            this.cmdSendCommand1.Click += new System.EventHandler(this.cmdSendCommand1_Click);
            // 
            // grpCommand2
            // 
            this.grpCommand2.Controls.Add(this.labParameter2);
            this.grpCommand2.Controls.Add(this.txtParameter2);
            this.grpCommand2.Controls.Add(this.cmdSendCommand2);
            this.grpCommand2.Location = new System.Drawing.Point(284, 111);
            this.grpCommand2.Name = "grpCommand2";
            this.grpCommand2.Size = new System.Drawing.Size(264, 105);
            this.grpCommand2.TabIndex = 3;
            this.grpCommand2.TabStop = false;
            this.grpCommand2.Text = "Kommando 2";
            // 
            // labParameter2
            // 
            this.labParameter2.AutoSize = true;
            this.labParameter2.Location = new System.Drawing.Point(15, 22);
            this.labParameter2.Name = "labParameter2";
            this.labParameter2.Size = new System.Drawing.Size(75, 13);
            this.labParameter2.TabIndex = 0;
            this.labParameter2.Text = "Parameterwert";
            // 
            // txtParameter2
            // 
            this.txtParameter2.Location = new System.Drawing.Point(15, 40);
            this.txtParameter2.MaxLength = 256;
            this.txtParameter2.Name = "txtParameter2";
            this.txtParameter2.Size = new System.Drawing.Size(234, 20);
            this.txtParameter2.TabIndex = 1;
            // 
            // cmdSendCommand2
            // 
            this.cmdSendCommand2.Location = new System.Drawing.Point(144, 68);
            this.cmdSendCommand2.Name = "cmdSendCommand2";
            this.cmdSendCommand2.Size = new System.Drawing.Size(105, 28);
            this.cmdSendCommand2.TabIndex = 2;
            this.cmdSendCommand2.Text = "Senden";
            this.cmdSendCommand2.UseVisualStyleBackColor = true;
            this.cmdSendCommand2.Click += new System.EventHandler(this.cmdSendCommand2_Click);
            // 
            // txtTerminal
            // 
            this.txtTerminal.Location = new System.Drawing.Point(12, 226);
            this.txtTerminal.Multiline = true;
            this.txtTerminal.Name = "txtTerminal";
            this.txtTerminal.ReadOnly = true;
            this.txtTerminal.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTerminal.Size = new System.Drawing.Size(536, 192);
            this.txtTerminal.TabIndex = 4;
            this.txtTerminal.TabStop = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 430);
            this.Controls.Add(this.txtTerminal);
            this.Controls.Add(this.grpCommand2);
            this.Controls.Add(this.grpCommand1);
            this.Controls.Add(this.grpCommand);
            this.Controls.Add(this.cmdSettings);
            this.Controls.Add(this.labConnectionState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "Remote Control Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Main_KeyDown);
            this.grpCommand.ResumeLayout(false);
            this.grpCommand.PerformLayout();
            this.grpCommand1.ResumeLayout(false);
            this.grpCommand1.PerformLayout();
            this.grpCommand2.ResumeLayout(false);
            this.grpCommand2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Ein neues Hauptfenster mit den Einstellungen des Programms erstellen.
        /// </summary>
        public Main()
        {
            // Must run first because the subscriptions, SettingsToWindow and UpdateLanguage all
            // touch the controls it creates. The handlers are attached before Main_Load calls
            // Connect, so the first state change is already caught.
            InitializeComponent();
            client.OnConnectedStateChanged += client_OnConnectedStateChanged;
            client.OnServerDataRecieved += client_OnServerDataRecieved;
            // Group titles 1 and 2 come from the settings here and are not overwritten by
            // UpdateLanguage, which translates the remaining captions and then refreshes the
            // connection display.
            SettingsToWindow();
            UpdateLanguage();
        }

        /// <summary>
        /// Die Übersetzung der Texte aktualisieren.
        /// </summary>
        private void UpdateLanguage()
        {
            // Each caption is fetched by key, so switching language only needs this method to run
            // again, as cmdSettings_Click does after the dialog.
            Text = Program.GetStringResource("Title");
            cmdSettings.Text = Program.GetStringResource("Settings");
            grpCommand.Text = Program.GetStringResource("Command");
            cmdSendCommand.Text = Program.GetStringResource("Send");
            labParameter1.Text = Program.GetStringResource("ParameterValue");
            cmdSendCommand1.Text = Program.GetStringResource("Send");
            labParameter2.Text = Program.GetStringResource("ParameterValue");
            cmdSendCommand2.Text = Program.GetStringResource("Send");
            ShowConnectedState();
        }

        /// <summary>
        /// Die Einstellungen des Programms in das Fenster übertragen.
        /// </summary>
        private void SettingsToWindow()
        {
            CSettings settings = Program.ProgramSettings;
            txtCommand.Text = settings.Command;
            txtParameter1.Text = settings.PreDefParameter1;
            txtParameter2.Text = settings.PreDefParameter2;
            // A description "Reset" with key "F5" gives the title "Reset (F5)". The key text is
            // the same string that Main_KeyDown compares with.
            grpCommand1.Text = String.Format("{0} ({1})", settings.DescriptionCommand1, settings.FunctionKeyCommand1);
            grpCommand2.Text = String.Format("{0} ({1})", settings.DescriptionCommand2, settings.FunctionKeyCommand2);
            // At design size the height becomes 226 + 192 + 10 = 428 with the terminal shown and
            // 111 + 105 + 10 = 226 without it.
            txtTerminal.Visible = settings.ShowTerminal;
            // The window ends below the terminal, or below the command groups when it is hidden.
            ClientSize = new Size(ClientSize.Width, (settings.ShowTerminal ? txtTerminal.Bottom : grpCommand1.Bottom) + 10);
        }

        /// <summary>
        /// Das eingegebene Kommando und die Parameterwerte in die Einstellungen übertragen.
        /// </summary>
        private void WindowToSettings()
        {
            // Only these three texts are edited in the main window; descriptions, preset commands
            // and keys change only through the settings dialog.
            Program.ProgramSettings.Command = txtCommand.Text;
            Program.ProgramSettings.PreDefParameter1 = txtParameter1.Text;
            Program.ProgramSettings.PreDefParameter2 = txtParameter2.Text;
        }

        /// <summary>
        /// Den Verbindungszustand anzeigen; gesendet werden kann nur mit Verbindung.
        /// </summary>
        private void ShowConnectedState()
        {
            // Read once, so the label and all three buttons agree even if the state changes during
            // the update.
            bool connected = client.ClientConnected;
            labConnectionState.Text = Program.GetStringResource(connected ? "Connected" : "NotConnected");
            labConnectionState.ForeColor = connected ? Color.Green : Color.Red;
            cmdSendCommand.Enabled = connected;
            cmdSendCommand1.Enabled = connected;
            cmdSendCommand2.Enabled = connected;
        }

        /// <summary>
        /// Ein Kommando an das Gerät senden; CClient hängt das Endezeichen an.
        /// </summary>
        private void SendCommand(string command)
        {
            try
            {
                // Encoding.ASCII turns characters outside ASCII into '?', so those characters are
                // sent as '?'.
                client.Send(Encoding.ASCII.GetBytes(command));
            }
            catch (IOException)
            {
                // The connection broke; the reader thread reports it and reconnects.
                return;
            }
            // Logged only after Send returned without an IOException, so a failed send leaves no
            // line in the terminal.
            txtTerminal.AppendText("> " + command + "\r\n");
        }

        /// <summary>
        /// Ein vordefiniertes Kommando senden, %% durch den Parameterwert ersetzt.
        /// </summary>
        private void SendPreDefCommand(string preDefCommand, TextBox txtParameter, bool selectAll)
        {
            // Every "%%" is replaced; "SET %%" with parameter "12" sends "SET 12". Without "%%"
            // the parameter is ignored.
            SendCommand(preDefCommand.Replace("%%", txtParameter.Text));
            // Focus and selection let the next typed value replace the old one directly after a
            // send.
            if (selectAll)
            {
                txtParameter.Focus();
                txtParameter.SelectAll();
            }
        }

        private void cmdSendCommand_Click(object sender, EventArgs e)
        {
            SendCommand(txtCommand.Text);
        }

        private void cmdSendCommand1_Click(object sender, EventArgs e)
        {
            SendPreDefCommand(Program.ProgramSettings.PreDefCommand1, txtParameter1, Program.ProgramSettings.SelectAllParam1);
        }

        private void cmdSendCommand2_Click(object sender, EventArgs e)
        {
            SendPreDefCommand(Program.ProgramSettings.PreDefCommand2, txtParameter2, Program.ProgramSettings.SelectAllParam2);
        }

        /// <summary>
        /// Die Funktionstasten der beiden vordefinierten Kommandos.
        /// </summary>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            // Needed because the handlers below are called directly and so bypass the disabled
            // buttons.
            if (!client.ClientConnected)
            {
                return;
            }
            // KeyPreview is on, so this sees keys before the focused control. KeyCode.ToString
            // gives the enum name such as "F5", compared exactly. If both settings name the same
            // key, command 1 wins.
            string key = e.KeyCode.ToString();
            if (key == Program.ProgramSettings.FunctionKeyCommand1)
            {
                cmdSendCommand1_Click(sender, e);
                e.Handled = true;
            }
            else if (key == Program.ProgramSettings.FunctionKeyCommand2)
            {
                cmdSendCommand2_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Die Voreinstellungen öffnen; mit OK werden sie übernommen und die Verbindung neu aufgebaut.
        /// </summary>
        private void cmdSettings_Click(object sender, EventArgs e)
        {
            // The current texts are stored first so the dialog sees them; on cancel they stay
            // stored but nothing is reapplied.
            WindowToSettings();
            using (Settings settings = new Settings())
            {
                if (settings.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }
            SettingsToWindow();
            UpdateLanguage();
            // The same client object is disposed and then connected again.
            client.Dispose();
            client.Connect();
        }

        private void Main_Load(object sender, EventArgs e)
        {
            client.Connect();
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores the current texts before the connection is closed.
            WindowToSettings();
            client.Dispose();
        }

        /// <summary>
        /// Kommt aus dem Lese-Thread und wird im GUI-Thread ausgeführt.
        /// </summary>
        [AOPThreadingOnGuiThread]
        private void client_OnConnectedStateChanged(object sender, EventArgs e)
        {
            ShowConnectedState();
        }

        /// <summary>
        /// Eine Antwort des Geräts im Terminal anzeigen; kommt aus dem Lese-Thread und wird im
        /// GUI-Thread ausgeführt.
        /// </summary>
        [AOPThreadingOnGuiThread]
        private void client_OnServerDataRecieved(object sender, EABCCSPSServerDataRecieveEventArgs e)
        {
            // Receives that are not valid are dropped without any terminal output.
            if (e.IsValid)
            {
                // All trailing CR and LF characters are removed and exactly one CR LF is added, so
                // "OK\r\n" shows as "< OK".
                txtTerminal.AppendText("< " + e.RecieveString.TrimEnd('\r', '\n') + "\r\n");
            }
        }
    }
}
