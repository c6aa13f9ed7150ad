// Stand-in for the application core of the maker's framework (WelmeLio.ApplicationCore.*): the
// execution context a program derives from, with its settings, open windows, command line,
// error handlers and single-instance start.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelmeLio.ApplicationCore.Common.ErrorHandlers;
using WelmeLio.ApplicationCore.Common.Local;
using WelmeLio.Core.Settings;

namespace WelmeLio.ApplicationCore.Common.Local
{
    public enum InstanceMode { NEW_INSTANCE, USE_CURRENT }

    /// <summary>The program's arguments; every argument names a file.</summary>
    public class CmdLineParsed
    {
        public CmdLineParsed(string[] args) { Entries = args; }

        public string[] Entries { get; }
    }
}

namespace WelmeLio.ApplicationCore.Common
{
    public abstract class ExecutionContextCommon
    {
        private readonly string licence;
        private string userDataPath;
        private SettingStore userSettings;
        private SettingStore appSettings;

        protected ExecutionContextCommon(string licence)
        {
            this.licence = licence;
            Current = this;
        }

        public static ExecutionContextCommon Current { get; private set; }

        public virtual bool AllowPortable => false;
        public virtual string ProductCode => Assembly.GetEntryAssembly()?.GetName().Name ?? "Application";

        public string ExeDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The per-user data folder named by ProductCode; a portable program uses a folder of
        /// that name beside the executable when there is one.</summary>
        public string UserDataPath
        {
            get
            {
                if (userDataPath == null)
                {
                    var portable = Path.Combine(ExeDirectory, ProductCode);
                    userDataPath = AllowPortable && Directory.Exists(portable)
                        ? portable
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductCode);
                    Directory.CreateDirectory(userDataPath);
                }
                return userDataPath;
            }
        }

        public SettingStore UserSettings => userSettings ?? (userSettings = new SettingStore(Path.Combine(UserDataPath, "UserSettings.xml")));
        public SettingStore AppSettings => appSettings ?? (appSettings = new SettingStore(Path.Combine(UserDataPath, "AppSettings.xml")));

        public CmdLineParsed CommandLine { get; protected set; } = new CmdLineParsed(new string[0]);

        public List<ErrorHandler> ErrorHandlers { get; } = new List<ErrorHandler>();

        protected virtual void ApplicationInitialise() { }

        /// <summary>Called with the arguments of a later start of the program; returns how many were handled.</summary>
        public virtual int ApplicationStartInstance(string[] args) => 0;

        /// <summary>Runs every error handler in order over one report.</summary>
        protected void ReportError(Exception exception)
        {
            var report = new ErrorReport(exception);
            foreach (var handler in ErrorHandlers)
            {
                handler.Handle(report);
            }
        }
    }
}

namespace WelmeLio.ApplicationCore.Forms
{
    using WelmeLio.ApplicationCore.Common;

    /// <summary>The open document windows; a window leaves the list when it closes.</summary>
    public class FormList : Collection<Form>
    {
        internal event EventHandler Emptied;

        protected override void InsertItem(int index, Form item)
        {
            base.InsertItem(index, item);
            item.FormClosed += (sender, e) =>
            {
                Remove(item);
                if (Count == 0) Emptied?.Invoke(this, EventArgs.Empty);
            };
        }
    }

    public abstract class ExecutionContextForm : ExecutionContextCommon
    {
        private const string HandOverFile = "instance.port";

        protected ExecutionContextForm(string licence) : base(licence) { }

        public static new ExecutionContextForm Current => (ExecutionContextForm)ExecutionContextCommon.Current;

        public FormList Forms { get; } = new FormList();

        /// <summary>Makes the program's execution context, then either hands the arguments to the copy
        /// already running (InstanceMode.USE_CURRENT) or initialises and runs until the last window closes.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Embedded_Main(InstanceMode mode, string[] args)
        {
            var type = Assembly.GetCallingAssembly().GetTypes().First(t => typeof(ExecutionContextForm).IsAssignableFrom(t) && !t.IsAbstract);
            ((ExecutionContextForm)Activator.CreateInstance(type)).Run(mode, args);
        }

        private void Run(InstanceMode mode, string[] args)
        {
            CommandLine = new CmdLineParsed(args);
            if (mode == InstanceMode.USE_CURRENT && HandOver(args)) return;

            Application.ThreadException += (sender, e) => ReportError(e.Exception);
            var appContext = new ApplicationContext();
            Forms.Emptied += (sender, e) => appContext.ExitThread();

            TcpListener listener = null;
            if (mode == InstanceMode.USE_CURRENT) listener = Listen();
            try
            {
                ApplicationInitialise();
                if (Forms.Count > 0) Application.Run(appContext);
            }
            finally
            {
                listener?.Stop();
            }
        }

        /// <summary>Sends the arguments to a running copy over loopback; false when none answers.</summary>
        private bool HandOver(string[] args)
        {
            var portFile = Path.Combine(UserDataPath, HandOverFile);
            if (!File.Exists(portFile) || !int.TryParse(File.ReadAllText(portFile), out var port)) return false;
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    if (reader.ReadLine() != ProductCode) return false;
                    var writer = new StreamWriter(stream, new UTF8Encoding(false));
                    foreach (var arg in args)
                    {
                        writer.WriteLine(File.Exists(arg) ? Path.GetFullPath(arg) : arg);
                    }
                    writer.Flush();
                    client.Client.Shutdown(SocketShutdown.Send);
                    reader.ReadToEnd();
                    return true;
                }
            }
            catch (IOException) { return false; }
            catch (SocketException) { return false; }
        }

        /// <summary>Takes later starts' arguments and runs ApplicationStartInstance on this (the UI) thread.</summary>
        private TcpListener Listen()
        {
            var marshal = new Control();
            marshal.CreateControl();
            var handle = marshal.Handle;

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            File.WriteAllText(Path.Combine(UserDataPath, HandOverFile), ((IPEndPoint)listener.LocalEndpoint).Port.ToString());

            var thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            var writer = new StreamWriter(stream, new UTF8Encoding(false));
                            writer.WriteLine(ProductCode);
                            writer.Flush();
                            var reader = new StreamReader(stream, Encoding.UTF8);
                            var args = new List<string>();
                            string line;
                            while ((line = reader.ReadLine()) != null) args.Add(line);
                            marshal.Invoke(new Action(() => ApplicationStartInstance(args.ToArray())));
                        }
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }
    }
}
