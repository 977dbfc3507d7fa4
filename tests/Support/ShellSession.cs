// Test support: the shell's session (Shell.Starter.Start on a copy of the sample model) on a UI thread with a message loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ELDENIA.Arena.UI.Visualization;
using Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One session per test class (IClassFixture&lt;ShellSession&gt;): the main window on a fresh copy of the sample model.
/// Test code touching the window runs on the UI thread through Run. Modal dialogs opened meanwhile are offered to
/// OnModal (true: handled); other message boxes get their default button and their texts go to Messages.
/// </summary>
public class ShellSession : IDisposable
{
    private static Control s_ui;
    private static ShellSession s_current;
    private readonly System.Windows.Forms.Timer m_watch;

    public MainForm Form { get; }
    public string ModelPath { get; }
    /// <summary>Errors reported through CReports or thrown out of a UI event.</summary>
    public List<Exception> Errors { get; } = new List<Exception>();
    public List<string> Messages { get; } = new List<string>();
    public Func<Form, bool> OnModal;

    public ShellSession() : this(Path.Combine("Sample", "sample.xml")) { }

    /// <summary>A session on a copy of the given model file (relative to the test binaries).</summary>
    protected ShellSession(string model)
    {
        if (s_ui == null)
        {
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                var c = new Control();
                GC.KeepAlive(c.Handle);
                Application.ThreadException += (s, e) => s_current?.Errors.Add(e.Exception);
                s_ui = c;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
        }
        s_current = this;
        string bin = Path.GetDirectoryName(new Uri(typeof(ShellSession).Assembly.CodeBase).LocalPath);
        ModelPath = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N") + ".xml");
        File.Copy(Path.Combine(bin, model), ModelPath);
        m_watch = Run(() => new System.Windows.Forms.Timer { Interval = 100 });
        m_watch.Tick += (s, e) => Watch();
        Form = Run(() =>
        {
            Starter.ShowError = Errors.Add;
            MainForm form = Starter.Start(ModelPath);
            form.Show();
            m_watch.Start();
            return form;
        });
    }

    /// <summary>Runs f on the UI thread; its exception is rethrown as it is.</summary>
    public T Run<T>(Func<T> f)
    {
        try { return (T)s_ui.Invoke(f); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
    }

    public void Run(Action a) { Run(() => { a(); return 0; }); }

    /// <summary>Opens the expression dialog of the current object's property grid ("..." button), types the text and presses OK.</summary>
    public void SetExpression(string text)
    {
        bool typed = false;
        OnModal = f =>
        {
            if (!(f is OptExpression))
                return false;
            if (!typed)
            {
                typed = true;
                f.Controls.Find("ExprTxt", true)[0].Text = text;
                f.BeginInvoke((Action)((Button)f.Controls.Find("BtnOK", true)[0]).PerformClick);
            }
            return true;
        };
        // The open main window (a test may have started the shell again on the model).
        try { Run(() => Starter.Current.EditProperty("Expression")); }
        finally { OnModal = null; }
    }

    private void Watch()
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
        {
            if (OnModal != null && OnModal(f) || f.GetType().DeclaringType != typeof(MessageBox))
                continue;
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Messages.Add(text == null ? f.Text : (string)text.GetValue(f));
            IButtonControl button = f.AcceptButton ?? f.Controls.OfType<Button>().FirstOrDefault();
            if (button != null)
                button.PerformClick();
            else
                f.Close();
        }
    }

    public void Dispose()
    {
        Run(() =>
        {
            Form.Close();
            m_watch.Dispose();
        });
        File.Delete(ModelPath);
    }
}

/// <summary>A session on tests/Data/two-optimizations.xml: the sample model with two optimizations whose problems were saved.</summary>
public class TwoOptimizationsSession : ShellSession
{
    public TwoOptimizationsSession() : base(Path.Combine("Data", "two-optimizations.xml")) { }
}
