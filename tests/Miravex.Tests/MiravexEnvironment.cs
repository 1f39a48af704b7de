using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using miravex;
using Microsoft.Win32;
using UpdateServerStandIn;

namespace Miravex.Tests;

/// <summary>
/// xUnit shares one MiravexEnvironment across the collection and runs its tests one after another.
/// The registry, settings and Program.Icon are process-wide.
/// </summary>
[CollectionDefinition("miravex")]
public class MiravexCollection : ICollectionFixture<MiravexEnvironment>
{
}

/// <summary>
/// What miravex needs on this machine, in a temp folder: Mono's registry with the product's values, the user settings,
/// the log folder, an X display (Xvfb, when DISPLAY is not set) and the update-server stand-in serving
/// UpdateInstaller 1.1.0.0 (the installer stand-in) with its release notes.
/// </summary>
public sealed class MiravexEnvironment : IDisposable
{
    public const string ComponentKey = @"SOFTWARE\Oblerel Dorvinia\UpdateInstaller";

    public MiravexEnvironment()
    {
        // Set before any registry or settings access, so Mono keeps both under Root.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
        using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(@"SOFTWARE\Oblerel Dorvinia\OblerelConnect"))
        {
            key.SetValue("Country", "US");
            key.SetValue("ProductLine", "Flow");
            key.SetValue("InstrumentId", "INST-0001");
            // This version is what the about box shows.
            key.SetValue("Version", "1.2.0.0");
        }
        SetComponentVersion("1.0.0.0");
        miravex.Properties.Settings.Default.LogContainer = LogFolder;
        miravex.Properties.Settings.Default.UpgradeRequired = false;
        miravex.Properties.Settings.Default.Save();

        Directory.CreateDirectory(PackageFolder);
        // RegistryPath matches ComponentKey, where SetComponentVersion writes the installed
        // version.
        File.WriteAllText(Path.Combine(PackageFolder, "apps-config.json"),
            "[{\"Name\":\"UpdateInstaller\",\"RegistryPath\":\"SOFTWARE\\\\Oblerel Dorvinia\\\\UpdateInstaller\",\"ApplicationId\":\"app-updateinstaller\"}]");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateInstaller.exe"), Package);
        // The release notes sit next to the package under the same name; their paragraph is the
        // text the release-notes test reads.
        File.WriteAllText(Path.ChangeExtension(Package, ".html"), "<html><body><p>Fixes the ranged download.</p></body></html>");
        Server = new PackageServer(PackageFolder, TestPorts.FreePort());
        // Server.Url ends in a slash, which PackageUrl relies on; the variable takes it without.
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_UPDATE_SERVER", Server.Url.TrimEnd('/'));

        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
        {
            // Display numbers 90 to 189; the first with neither socket nor lock file is free.
            var display = Enumerable.Range(90, 100).First(n => !File.Exists($"/tmp/.X11-unix/X{n}") && !File.Exists($"/tmp/.X{n}-lock"));
            // Xvfb runs until this process (Mono keeps its X connection open to the end) has ended, and doesn't reset when
            // its last client goes: a reset refused WinForms' connection now and then, under load
            var script = $"Xvfb :{display} -nolisten tcp -noreset -screen 0 1024x768x24 & x=$!; while kill -0 {Process.GetCurrentProcess().Id} 2>/dev/null; do sleep 1; done; kill $x";
            Process.Start(new ProcessStartInfo("bash", $"-c \"{script}\"") { UseShellExecute = false }).Dispose();
            // DISPLAY is set only once the socket exists, so WinForms never connects before Xvfb
            // listens.
            WaitUntil(() => File.Exists($"/tmp/.X11-unix/X{display}"));
            Environment.SetEnvironmentVariable("DISPLAY", $":{display}");
        }
    }

    /// <summary>
    /// Static, so the static helpers and every test see one folder, unique per test process.
    /// </summary>
    public static string Root { get; } = Path.Combine(Path.GetTempPath(), "miravex-tests-" + Guid.NewGuid().ToString("N"));

    public static string LogFolder => Path.Combine(Root, "logs");

    public static string PackageFolder => Path.Combine(Root, "updates");

    public static string Package => Path.Combine(PackageFolder, "UpdateInstaller-1.1.0.0.exe");

    public PackageServer Server { get; }

    public string PackageUrl => Server.Url + "packages/" + Path.GetFileName(Package);

    public static void SetComponentVersion(string version)
    {
        using var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(ComponentKey);
        key.SetValue("Version", version);
    }

    /// <summary>
    /// Forgets the downloads of earlier runs: the download cache and the patch files in the temp folder.
    /// </summary>
    public static void ClearDownloads()
    {
        foreach (var file in Directory.GetFiles(Path.GetTempPath(), "miravex_*"))
        {
            File.Delete(file);
        }
    }

    public static string Sha1(string file)
    {
        using var sha1 = SHA1.Create();
        using var stream = File.OpenRead(file);
        return string.Concat(sha1.ComputeHash(stream).Select(b => b.ToString("x2")));
    }

    /// <summary>
    /// Gets what miravex has logged so far.
    /// </summary>
    public static string ReadLog() => string.Concat(Directory.GetFiles(LogFolder, "miravex*").Select(file =>
    {
        // miravex keeps its log open for writing; sharing ReadWrite and Delete lets the log be
        // read meanwhile.
        using var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
        return reader.ReadToEnd();
    }));

    public static void WaitUntil(Func<bool> condition, int seconds = 20)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!condition())
        {
            // The condition is checked before the deadline, so a condition that turns true at the
            // end still passes.
            Assert.True(DateTime.UtcNow < end, "timed out");
            Thread.Sleep(50);
        }
    }

    public void Dispose()
    {
        Server.Dispose();
        ClearDownloads();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}

/// <summary>
/// miravex started through Program.Main, as `mono miravex.exe` starts it; it is ready once the check at start has
/// ended. Dispose exits it through the tray icon. Every run uses the same UI thread, as Mono's WinForms marshals
/// awaits to the first UI thread of the process.
/// </summary>
internal sealed class ProgramRun : IDisposable
{
    /// <summary>
    /// One Set runs Program.Main once on the UI thread.
    /// </summary>
    private static readonly AutoResetEvent Start = new(false);
    /// <summary>
    /// Starts set: no run is going until a ProgramRun resets it.
    /// </summary>
    private static readonly ManualResetEvent Ended = new(true);
    private static Exception? failure;

    private static void StartUiThread()
    {
        var created = new ManualResetEvent(false);
        Control? control = null;
        var thread = new Thread(() =>
        {
            try
            {
                control = new Control();
                // Reading Handle creates the window on this thread, which binds Invoke and
                // BeginInvoke to it.
                _ = control.Handle;
            }
            catch (Exception ex)
            {
                failure = ex;
            }
            created.Set();
            // The thread stays and runs Main again for each ProgramRun; a failure is kept for the
            // assert messages.
            while (Start.WaitOne())
            {
                try
                {
                    typeof(Program).Assembly.EntryPoint.Invoke(null, null);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                Ended.Set();
            }
        }) { IsBackground = true };
        // WinForms needs a single-threaded apartment.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(created.WaitOne(TimeSpan.FromSeconds(20)) && control != null, "no UI thread: " + failure);
        UiThread = control!;
    }

    public ProgramRun()
    {
        if (UiThread == null)
        {
            StartUiThread();
        }
        // Reset before Set, so the end of the previous run is not taken for this one.
        Ended.Reset();
        Start.Set();
        // Goes on once Main has ended early or the tray icon exists.
        MiravexEnvironment.WaitUntil(() => HasEnded(0) || (Program.Icon != null && Field<NotifyIcon>(Program.Icon, "_icon") != null));
        Assert.False(HasEnded(0), "miravex ended at start: " + failure);
        // An empty BeginInvoke completes only once the message loop pumps.
        Assert.True(UiThread.BeginInvoke(new Action(() => { })).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(20)), "no message loop");
        WaitUntilReady();
    }

    /// <summary>
    /// A control of the UI thread, to invoke on while miravex runs (its hidden UpdateForm is no open form under Mono).
    /// </summary>
    public static Control UiThread { get; private set; } = null!;

    public static UpdateIcon Icon => Program.Icon;

    public bool HasEnded(int seconds) => Ended.WaitOne(TimeSpan.FromSeconds(seconds));

    /// <summary>
    /// Waits for the update check to end: the state is Ready, and the UI thread is through the rest of the check
    /// (notification, menu update).
    /// </summary>
    public void WaitUntilReady()
    {
        MiravexEnvironment.WaitUntil(() => Field<object>(Icon, "_state").ToString() == "Ready");
        // An empty Invoke returns only after the UI work queued before it has run.
        UiThread.Invoke(new Action(() => { }));
    }

    /// <summary>
    /// Gets the tray menu's item with the text <paramref name="text"/>.
    /// </summary>
    public ToolStripMenuItem MenuItem(string text) =>
        Field<NotifyIcon>(Icon, "_icon").ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == text);

    /// <summary>
    /// Clicks a menu item on the UI thread, and waits for its handler to return.
    /// </summary>
    public void Click(string text) => UiThread.Invoke(new Action(MenuItem(text).PerformClick));

    /// <summary>
    /// Shows the form that <paramref name="create"/> makes on the UI thread, waits for <paramref name="read"/> to give a
    /// text, closes the form and returns the text.
    /// </summary>
    public string ShowAndRead<T>(Func<T> create, Func<T, string> read) where T : Form
    {
        var form = (T)UiThread.Invoke(new Func<T>(() => { var shown = create(); shown.Show(); return shown; }));
        var text = string.Empty;
        // Empty text means the form has not filled in yet; each read goes through the UI thread.
        MiravexEnvironment.WaitUntil(() => (text = (string)UiThread.Invoke(new Func<string>(() => read(form)))).Length > 0);
        UiThread.Invoke(new Action(form.Dispose));
        return text;
    }

    /// <summary>
    /// Reads a private instance field by name. If the field is not found, GetField returns null and
    /// the call throws.
    /// </summary>
    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    public void Dispose()
    {
        // Tests that clicked Exit have already ended.
        if (!HasEnded(0))
        {
            Click("Exit");
        }
        Assert.True(HasEnded(20), "miravex did not end");
    }
}
