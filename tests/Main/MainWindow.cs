using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alsabex.Utils;
using DAQ;
using FendaRel;
using SDInet;
using Tests.Framework;
using Xunit;
using ScopeControl = Bravofen.GScope.WinForms.SampledScope;

namespace Tests.Main
{
    /// <summary>
    /// The real main window behind the licence check: the components of the
    /// shipped GComponentDescription.xml are loaded by the BehindLicence helper, then MainForm is
    /// built as Program does and runs its message loop on a thread of its own. Tests act through
    /// Do, which runs on that thread, and answer the dialogs the program opens with Answer. The
    /// program keeps its settings in the user's home (gRecorder/Settings); each window starts
    /// without user settings and password, as on a first start.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        private Thread m_Thread;
        private readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> m_Answers = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();

        public MainForm Form { get; private set; }

        /// <summary>
        /// Caption and text of each message box shown while the window was being built; they
        /// are answered with OK.
        /// </summary>
        public List<string> StartMessages { get; } = new List<string>();

        public static string SettingsDirectory { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "gRecorder", "Settings");

        /// <summary>
        /// The g.MOBIlab+ stand-in's unit is attached at COM1: the COM port scan of every window
        /// finds it there and leaves the machine's serial ports alone.
        /// </summary>
        static MainWindow()
        {
            Environment.SetEnvironmentVariable("GMOBILABPLUS_PORT", "COM1");
        }

        public MainWindow()
        {
            Open(new string[0]);
        }

        private MainWindow(string[] args, Action<MainWindow> answers = null)
        {
            answers?.Invoke(this);
            Open(args);
        }

        /// <summary>
        /// A window started with the given command line.
        /// </summary>
        public static MainWindow Start(params string[] args)
        {
            return new MainWindow(args);
        }

        /// <summary>
        /// A window started with the given command line, whose start's dialogs the answers take.
        /// </summary>
        public static MainWindow Start(Action<MainWindow> answers, params string[] args)
        {
            return new MainWindow(args, answers);
        }

        private void Open(string[] args)
        {
            foreach (string file in new[] { "gRecorderSaveSettings.xml", "gRecorderSaveSettings.xml.typeinfo", "passwd" })
                File.Delete(Path.Combine(SettingsDirectory, file));
            ResetStatics();

            Exception failure = null;
            var shown = new ManualResetEvent(false);
            m_Thread = new Thread(() =>
            {
                try
                {
                    var waiting = new Dictionary<Form, int>();
                    StartAnswering(f =>
                    {
                        if (!shown.WaitOne(0))
                        {
                            StartMessages.Add(f.Text + ": " + DialogText(f));
                            f.DialogResult = DialogResult.OK;
                        }
                        else if ((waiting[f] = waiting.TryGetValue(f, out int ticks) ? ticks + 1 : 1) == 50)
                        {
                            m_Unexpected.Add(f.Text + ": " + DialogText(f));
                            f.DialogResult = DialogResult.Cancel;
                        }
                    });
                    BehindLicence.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ApplicationConfigurator.GComponentDescriptionFileName));
                    Form = new MainForm(null, args);
                    Form.Shown += (s, e) => shown.Set();
                    Application.Run(Form);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            m_Thread.SetApartmentState(ApartmentState.STA);
            m_Thread.IsBackground = true;
            m_Thread.Start();
            Assert.True(shown.WaitOne(TimeSpan.FromMinutes(2)), "main window not shown");
            if (failure != null)
                throw new Exception("main window failed", failure);
        }

        /// <summary>
        /// Each window starts from, and leaves, the static state of a fresh process: the static
        /// events lose the subscribers of earlier windows and tests, the board controller its
        /// board, and the framework's singletons begin anew.
        /// </summary>
        private static void ResetStatics()
        {
            foreach (Type type in new[] { typeof(ApplicationConfigurator), typeof(DAQBoardController), typeof(DataBufferController) })
                foreach (EventInfo e in type.GetEvents(Any))
                    type.GetField(e.Name, Any).SetValue(null, null);
            typeof(DAQBoardController).GetField("m_SelectedBoard", Any).SetValue(null, null);
            typeof(DAQBoardController).GetField("m_SelectedDaqBoardGComponent", Any).SetValue(null, null);
            typeof(DataBufferController).GetField("m_CurrentDataBuffer", Any).SetValue(null, null);
            typeof(AsynchronSignalController).GetField("m_Instance", Any).SetValue(null, null);
            typeof(ConfigurationFileConverter.ConfigurationFileConverter).GetField("m_Instance", Any).SetValue(null, null);
        }

        /// <summary>
        /// Runs the action on the window's thread; dialogs it opens are handled by the answers.
        /// </summary>
        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        public T Get<T>(Func<T> function)
        {
            return (T)Form.Invoke(function);
        }

        /// <summary>
        /// An answer for the next dialog that matches; each answer is used once.
        /// </summary>
        public void Answer(Func<Form, bool> match, Action<Form> act)
        {
            lock (m_Answers)
                m_Answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, act));
        }

        public void Answer(string caption, Action<Form> act)
        {
            Answer(f => f.Text == caption, act);
        }

        /// <summary>
        /// Answers the next dialog with the given caption with the given result; the returned
        /// function gives its text once it was answered.
        /// </summary>
        public Func<string> Press(string caption, DialogResult result = DialogResult.OK)
        {
            string text = null;
            Answer(caption, f =>
            {
                text = DialogText(f);
                f.DialogResult = result;
            });
            return () => text;
        }

        /// <summary>
        /// Dialogs no answer took within five seconds after the start; they are cancelled.
        /// </summary>
        private readonly List<string> m_Unexpected = new List<string>();

        /// <summary>
        /// Answers the next file dialog (Mono's "Open" or "Save As", or the given caption) with
        /// the given path, or with Cancel for none.
        /// </summary>
        public void ChooseFile(string path, string caption = null)
        {
            Answer(f => caption != null ? f.Text == caption : f.Text == "Open" || f.Text == "Save As", f =>
            {
                // Mono's dialog lists the folder on a thread that posts to the dialog: closing the
                // dialog before it has done so ends the process.
                Control view = Controls(f).Single(c => c.GetType().Name == "MWFFileView");
                object folder = view.GetType().GetField("vfs", Any).GetValue(view);
                ((Thread)folder.GetType().GetField("worker", Any).GetValue(folder))?.Join(TimeSpan.FromSeconds(10));
                if (path != null)
                    Controls(f).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Controls(f).OfType<Button>().Single(b => path == null ? b.Text == "Cancel" : b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        /// <summary>
        /// Every answer was used and no other dialog came up.
        /// </summary>
        public void AssertAnswered()
        {
            lock (m_Answers)
                Assert.Empty(m_Answers);
            Assert.Empty(m_Unexpected);
        }

        /// <summary>
        /// Opens a data file as Open, Find and the recently used files do once the licence
        /// allows reviewing (MainForm.OpenDataFile, behind their FeatureTest line).
        /// </summary>
        public void OpenBehindLicence(string file)
        {
            Do(() => typeof(MainForm).GetMethod("OpenDataFile", Any).Invoke(Form, new object[] { file }));
        }

        /// <summary>
        /// Records into the directory as RecordHandler does behind its FeatureTest line when
        /// nothing is displayed: the recording dialog (answered with the directory), the mode,
        /// the viewers, the board and the recording timer.
        /// </summary>
        public void RecordBehindLicence(string directory)
        {
            Directory.CreateDirectory(directory);
            Answer("Recording", f =>
            {
                Find<TextBox>(f, "m_DefaultPath").Text = directory;
                Find<Button>(f, "m_OkButton").PerformClick();
            });
            Do(() =>
            {
                object modes = Member(Form, "m_OperationModeController");
                Assert.Equal(DialogResult.OK, ((Form)Call(Member(Form, "m_MenuController"), "GetForm", "Recording...")).ShowDialog());
                Call(modes, "NewAction", Enum.Parse(modes.GetType().Assembly.GetType("DAQ.OperationModeChangeAction"), "Record"));
                Call(Form, "ApplyOperationMode", modes.GetType().GetProperty("CurrentMode").GetValue(modes));
                ((DaqEventDelegate)Member(Form, "OnStartRecording"))();
                ((DaqEventDelegate)Member(Form, "OnStartDisplay"))();
                DAQBoardController.StartRecording();
                DAQBoardController.StartDisplay();
                ((StartStopTimer)Member(Form, "m_RecordingTimer")).Start();
            });
        }

        /// <summary>
        /// Enters the administrator mode with the empty password of a first start.
        /// </summary>
        public void EnterAdministratorMode()
        {
            Answer("Administrator Mode", f => Find<Button>(f, "m_OKButton").PerformClick());
            Click("administratorModeToolStripMenuItem");
        }

        /// <summary>
        /// Chooses the hardware in the "Select Hardware" dialog (in administrator mode) in place of
        /// what was selected: the named devices of the category one after the other, or the
        /// category itself if none is named.
        /// </summary>
        public void SelectHardware(string category, params string[] devices)
        {
            Answer("Select Hardware", f =>
            {
                TreeView selected = Find<TreeView>(f, "SelectedHardwareTreeView");
                if (selected.Nodes.Count > 0)
                {
                    selected.SelectedNode = selected.Nodes[0];
                    Find<Button>(f, "RemoveHardwareButton").PerformClick();
                }
                TreeView available = Find<TreeView>(f, "AvailableHardwareTreeView");
                IEnumerable<TreeNode> chosen = devices.Length == 0 ? new[] { available.Nodes[category] } : devices.Select(device => available.Nodes[category].Nodes[device]);
                foreach (TreeNode node in chosen)
                {
                    available.SelectedNode = node;
                    Find<Button>(f, "AddHardwareButton").PerformClick();
                }
                Find<Button>(f, "OkButton").PerformClick();
            });
            Click("selectHardwareToolStripMenuItem");
        }

        /// <summary>
        /// The raw data viewer's window.
        /// </summary>
        public static Form RawViewer
        {
            get { return ((ViewerGComponent)ApplicationConfigurator.GetGComponentConfigurator().GetGComponent("RawDataScope")).GetDisplayForm(); }
        }

        public static ScopeControl RawViewerScope
        {
            get { return Find<ScopeControl>(RawViewer, "rawDataScope"); }
        }

        /// <summary>
        /// What the raw data viewer's scope was handed last, as the scope data interface keeps it.
        /// </summary>
        public static ScopeData RawViewerData
        {
            get
            {
                ScopeControl scope = RawViewerScope;
                return ScopeDataRegistry.Find(scope.SubsysId, scope.UniqueId);
            }
        }

        /// <summary>
        /// The signals the signal controller raises from now on; lock the list to read it while
        /// more may come.
        /// </summary>
        public static List<AsynchronSignal> RecordSignals()
        {
            var signals = new List<AsynchronSignal>();
            AsynchronSignalController.GetInstance().NewAsynchronSignal += (source, signal) => { lock (signals) signals.Add(signal); };
            return signals;
        }

        private static object Member(object owner, string name)
        {
            return owner.GetType().GetField(name, Any).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, Any).Invoke(owner, arguments);
        }

        public void Click(string menuItem)
        {
            Do(() => MenuItem(menuItem).PerformClick());
        }

        /// <summary>
        /// The text of an item of the status strip.
        /// </summary>
        public string Status(int item)
        {
            return Get(() => Form.Controls.OfType<StatusStrip>().Single().Items[item].Text);
        }

        public NumericUpDown UpDown(string name)
        {
            return (NumericUpDown)((ToolStripControlHost)ToolItem(name)).Control;
        }

        public ToolStripMenuItem MenuItem(string name)
        {
            return MenuItems(Form.MainMenuStrip.Items).Single(i => i.Name == name);
        }

        private static IEnumerable<ToolStripMenuItem> MenuItems(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem child in MenuItems(item.DropDownItems))
                    yield return child;
            }
        }

        public ToolStripItem ToolItem(string name)
        {
            return ToolItems().First(i => i.Name == name);
        }

        /// <summary>
        /// The one item of the tool strips with the text (a digital output's button has no name).
        /// </summary>
        public ToolStripItem ToolItemWithText(string text)
        {
            return ToolItems().Single(i => i.Text == text);
        }

        private IEnumerable<ToolStripItem> ToolItems()
        {
            return Form.Controls.OfType<ToolStripPanel>().SelectMany(p => p.Controls.OfType<ToolStrip>()).SelectMany(s => s.Items.Cast<ToolStripItem>());
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static Button ButtonWithText(Control parent, string text)
        {
            return Controls(parent).OfType<Button>().Single(b => b.Text == text);
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in Controls(control))
                    yield return child;
            }
        }

        /// <summary>
        /// A key typed into a control: its KeyPress event, as the keyboard raises it.
        /// </summary>
        public static void Type(Control control, char key)
        {
            typeof(Control).GetMethod("OnKeyPress", Any).Invoke(control, new object[] { new KeyPressEventArgs(key) });
        }

        /// <summary>
        /// A key pressed in the main window: the key-down message as the message loop hands it
        /// to the window before the focused control.
        /// </summary>
        public void Key(Keys key)
        {
            Message message = Message.Create(Form.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            Form.PreProcessMessage(ref message);
        }

        /// <summary>
        /// The text of a message box (Mono keeps it in a field of its form) or the caption.
        /// </summary>
        public static string DialogText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", Any);
            return field != null ? (string)field.GetValue(form) : form.Text;
        }

        /// <summary>
        /// Each tick the topmost modal dialog goes to the first answer that matches it (while the window
        /// starts, to the start answer if none does). The answer runs from the message loop, so
        /// a dialog it opens in turn is answered as well.
        /// </summary>
        private void StartAnswering(Action<Form> startAnswer)
        {
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form == null || answered.Contains(form))
                    return;
                Action<Form> act = startAnswer;
                lock (m_Answers)
                {
                    int index = m_Answers.FindIndex(a => a.Key(form));
                    if (index >= 0)
                    {
                        act = m_Answers[index].Value;
                        m_Answers.RemoveAt(index);
                    }
                }
                answered.Add(form);
                form.BeginInvoke((Action)(() => { answered.Remove(form); act(form); }));
            };
            timer.Start();
        }

        /// <summary>
        /// Closes the window if a test has not (answering the question with OK) and ends its
        /// thread.
        /// </summary>
        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                Press("Info");
                try
                {
                    Form.BeginInvoke((Action)(() => Form.Close()));
                }
                catch (InvalidOperationException)
                {
                }
            }
            m_Thread.Join(TimeSpan.FromSeconds(30));
            ResetStatics();
        }
    }
}
