/*
 * Drives the real main window against Device, a loopback TCP listener that takes the remote
 * device's place. For each test, the constructor loads settings with no files present, points them
 * at a listener on a free port and opens the window on its own STA thread. It then waits for the
 * window to load, accepts the program's connection and waits for the Connected label. Controls are
 * touched only through Invoke on that GUI thread, and private controls are reached by field name
 * through reflection. Dispose closes the window if it is still open, joins the thread, then stops
 * the listener and restores the files.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RemoteControlTool.Tests
{
    /// <summary>
    /// A loopback listener in the device's place.
    /// </summary>
    internal sealed class Device : IDisposable
    {
        private readonly TcpListener _listener;
        private TcpClient _client;

        /// <summary>
        /// Port 0 lets the system pick a free port, and ReuseAddress lets a later Device bind a
        /// port that a disposed one used, as the reconnect test does.
        /// </summary>
        public Device(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Accept()
        {
            // Ten seconds without a connection fails the test instead of blocking it.
            var accepted = _listener.AcceptTcpClientAsync();
            Assert.True(accepted.Wait(TimeSpan.FromSeconds(10)), "no connection");
            _client = accepted.Result;
            // The receive timeout makes ReadLine throw instead of hanging when nothing arrives.
            _client.ReceiveTimeout = 10000;
        }

        /// <summary>
        /// What arrives up to and with the next CR LF; empty when the program closed the connection.
        /// </summary>
        public string ReadLine()
        {
            StringBuilder line = new StringBuilder();
            int next;
            // Reads one byte at a time so nothing past CR LF is taken from the stream, and
            // ReadByte gives -1 once the program has closed the connection, which ends the loop
            // early.
            while (!line.ToString().EndsWith("\r\n") && (next = _client.GetStream().ReadByte()) >= 0)
            {
                line.Append((char)next);
            }
            return line.ToString();
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            _client.GetStream().Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (_client != null)
            {
                // Closing the accepted connection and stopping the listener together make up the
                // lost device in the reconnect test.
                _client.Close();
            }
            _listener.Stop();
        }
    }

    /// <summary>
    /// Runs the real main window on a GUI thread of its own, as Program.Main does, with a loopback
    /// device as the remote end.
    /// </summary>
    public class MainTests : IDisposable
    {
        private readonly SettingsFiles _files = new SettingsFiles();
        private readonly Device _device = new Device();
        private readonly Thread _guiThread;
        private Main _window;

        public MainTests()
        {
            Program.ProgramSettings = new CSettings();
            Program.ProgramSettings.LoadSettings();
            Program.ProgramSettings.RemoteNetworkAddress = IPAddress.Loopback;
            Program.ProgramSettings.Port = _device.Port;
            Program.ProgramSettings.ShowTerminal = true;
            Program.Culture = new CultureInfo("en");

            ManualResetEvent loaded = new ManualResetEvent(false);
            _guiThread = new Thread(() =>
            {
                _window = new Main();
                // Load is awaited so that the window and its handle exist before any Invoke
                // targets it.
                _window.Load += delegate { loaded.Set(); };
                Application.Run(_window);
            });
            // Windows Forms needs a single-threaded apartment for its controls and message loop.
            _guiThread.SetApartmentState(ApartmentState.STA);
            _guiThread.Start();
            Assert.True(loaded.WaitOne(TimeSpan.FromSeconds(10)), "the window did not open");
            _device.Accept();
            WaitForConnectionState("Connected");
        }

        public void Dispose()
        {
            if (!_window.IsDisposed)
            {
                // Close has to run on the GUI thread, and it ends Application.Run so that the Join
                // below returns.
                _window.Invoke(new Action(_window.Close));
            }
            _guiThread.Join(TimeSpan.FromSeconds(10));
            _device.Dispose();
            _files.Dispose();
        }

        private T OnGuiThread<T>(Func<T> read)
        {
            return (T)_window.Invoke(read);
        }

        private void OnGuiThread(Action action)
        {
            _window.Invoke(action);
        }

        private static T Field<T>(Form form, string name)
        {
            // Reads a private instance field of the form by name.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private string TextOf(string control)
        {
            return OnGuiThread(() => Field<Control>(_window, control).Text);
        }

        private void WaitForConnectionState(string text)
        {
            // The label text follows Program.Culture, so after a language change the caller must
            // wait for the translated word.
            Wait.Until(() => TextOf("labConnectionState") == text);
        }

        private void PressKey(Keys key)
        {
            // Invoking the protected OnKeyDown through reflection dispatches virtually, so the
            // window's own key handling runs as it would for a real key press.
            OnGuiThread(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_window, new object[] { new KeyEventArgs(key) }));
        }

        [Fact]
        public void FunctionKeysSendThePredefinedCommandsWithParameterAndSuffixAndSelectTheParameter()
        {
            TextBox parameter1 = Field<TextBox>(_window, "txtParameter1");
            // F7 then sends the default PreDefCommand1, SU %%, with %% replaced by this text and
            // CR LF appended.
            OnGuiThread(() => { parameter1.Text = "Erika Mustermann"; });

            PressKey(Keys.F7);
            Assert.Equal("SU Erika Mustermann\r\n", _device.ReadLine());
            // SelectAllParam1 is true by default, so the whole parameter is selected after
            // sending.
            Assert.Equal("Erika Mustermann".Length, OnGuiThread(() => parameter1.SelectionLength));

            PressKey(Keys.F8);
            // F8 uses PreDefCommand2 with the default second parameter INFO?.
            Assert.Equal("SO 0 INFO?\r\n", _device.ReadLine());
        }

        [Fact]
        public void ATypedCommandIsSentAndTheReplyFromTheReaderThreadShowsInTheTerminal()
        {
            OnGuiThread(() => Field<Button>(_window, "cmdSendCommand").PerformClick());
            Assert.Equal("GM\r\n", _device.ReadLine());
            int changedOnThread = 0;
            // The thread id recorded in TextChanged shows which thread updated the terminal.
            OnGuiThread(() => { Field<TextBox>(_window, "txtTerminal").TextChanged += delegate { changedOnThread = Thread.CurrentThread.ManagedThreadId; }; });

            _device.Write("GM 42\r\n");

            Wait.Until(() => TextOf("txtTerminal").Contains("< GM 42"));
            Assert.Contains("> GM", TextOf("txtTerminal"));
            // The reply is read on the reader thread, but the terminal must be changed on the GUI
            // thread.
            Assert.Equal(_guiThread.ManagedThreadId, changedOnThread);

            // A reply that is already waiting when the last one has been handled is read on the
            // same connection.
            Field<CClient>(_window, "client").OnServerDataRecieved += (sender, e) =>
            {
                // Writing GM 44 and sleeping inside the handler ensures the next reply is already
                // waiting when this one's handling ends.
                if (e.RecieveString == "GM 43\r\n")
                {
                    _device.Write("GM 44\r\n");
                    Thread.Sleep(200);
                }
            };
            _device.Write("GM 43\r\n");
            Wait.Until(() => TextOf("txtTerminal").Contains("< GM 44"));
        }

        [Fact]
        public void TheWindowShowsALostDeviceAndReconnectsWhenItComesBack()
        {
            int port = _device.Port;
            _device.Dispose();
            // Disposing the device closes both the connection and the listener, and the window is
            // expected to show this.
            WaitForConnectionState("Not connected");

            // The new device uses the same port, so the program reconnects without any change to
            // its settings.
            using (Device device = new Device(port))
            {
                device.Accept();
                WaitForConnectionState("Connected");
            }
        }

        [Fact]
        public void OkInTheSettingsAppliesTheLanguageAndRestartsTheConnectionOnTheNewPort()
        {
            using (Device moved = new Device())
            {
                // BeginInvoke, unlike Invoke, does not hold the test thread while the click runs,
                // and the dialog is then found among Application.OpenForms.
                _window.BeginInvoke(new Action(() => Field<Button>(_window, "cmdSettings").PerformClick()));
                Settings settings = null;
                Wait.Until(() => (settings = OnGuiThread(() => Application.OpenForms.OfType<Settings>().FirstOrDefault())) != null);
                OnGuiThread(() =>
                {
                    Field<NumericUpDown>(settings, "numRemotePort").Value = moved.Port;
                    Field<ComboBox>(settings, "cboLanguage").Text = "Deutsch";
                    Field<TextBox>(settings, "txtSuffixChars").Text = "13,300";
                    Field<Button>(settings, "cmdOk").PerformClick();
                });
                // A suffix byte above 255 keeps the dialog open and takes nothing over.
                Assert.True(OnGuiThread(() => settings.Visible && Program.ProgramSettings.Port != moved.Port));
                OnGuiThread(() =>
                {
                    Field<TextBox>(settings, "txtSuffixChars").Text = "13,10";
                    Field<Button>(settings, "cmdOk").PerformClick();
                });

                // After a valid OK the program connects to the new port, and the label and button
                // show German text.
                moved.Accept();
                WaitForConnectionState("Verbunden");
                Assert.Equal("Voreinstellungen", TextOf("cmdSettings"));
                // An empty read means the program closed its connection to the old device.
                Assert.Equal("", _device.ReadLine());
            }
        }

        [Fact]
        public void ClosingWritesTheCommandAndParametersBackAndEndsTheConnection()
        {
            OnGuiThread(() =>
            {
                Field<TextBox>(_window, "txtCommand").Text = "ST";
                Field<TextBox>(_window, "txtParameter1").Text = "Erika";
                Field<TextBox>(_window, "txtParameter2").Text = "42";
                _window.Close();
            });
            Assert.True(_guiThread.Join(TimeSpan.FromSeconds(10)), "the window did not close");

            // The texts typed into the window are written back to Program.ProgramSettings when the
            // window closes.
            Assert.Equal("ST", Program.ProgramSettings.Command);
            Assert.Equal("Erika", Program.ProgramSettings.PreDefParameter1);
            Assert.Equal("42", Program.ProgramSettings.PreDefParameter2);
            Assert.Equal("", _device.ReadLine());
        }
    }
}
