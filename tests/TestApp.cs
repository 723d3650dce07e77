using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MPMM;
using Xheo.Licensing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MPMM.Tests
{
    /// <summary>
    /// Starts the program as Main does, behind the licence check: a new data folder for each start
    /// (XDG_DATA_HOME, which Mono's LocalApplicationData follows), a licence handed to the
    /// stand-in, and private handlers called by name the way the form's events call them.
    /// </summary>
    public static class TestApp
    {
        /// <summary>
        /// Points the data folder at a new empty temporary folder and returns it.
        /// </summary>
        public static string NewDataFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mpmm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            Ixbeto.MPMM.MethodologyController.ResetDatasources();
            return dir;
        }

        public static void HandInLicence(bool isTrial)
        {
            ExtendedLicenseProvider.TestLicense = new ExtendedLicense(isTrial, "TEST-0001", "Test User", "Test Organisation");
        }

        /// <summary>
        /// Builds the main window and shows it, which runs its Load handler as Application.Run
        /// would. With a new data folder this is a first run.
        /// </summary>
        public static MainLayoutEnt Start(bool isTrial, bool newDataFolder)
        {
            if (newDataFolder)
                NewDataFolder();
            HandInLicence(isTrial);
            MainLayoutEnt form = new MainLayoutEnt();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Closes the window as the user does (its Closing handler saves the settings), then
        /// closes whatever other windows it left open.
        /// </summary>
        public static void Close(MainLayoutEnt form)
        {
            form.Close();
            form.Dispose();
            foreach (Form f in DialogAnswerer.Snapshot())
                f.Close();
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            object instance = target is Type ? null : target;
            MethodInfo m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m.Invoke(instance, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object target, string field)
        {
            Type type = target as Type ?? target.GetType();
            object instance = target is Type ? null : target;
            FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)f.GetValue(instance);
        }

        /// <summary>
        /// Answers a dialog: puts the text in its text box (a file dialog's file-name box) and
        /// clicks the named button.
        /// </summary>
        private class Filler
        {
            private string _text;
            private string _button;

            public Filler(string text, string button)
            {
                _text = text;
                _button = button;
            }

            public void Fill(Form form)
            {
                Button button = null;
                foreach (Control c in form.Controls)
                {
                    if (_text != null && (c is TextBox || c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown))
                        c.Text = _text;
                    if (c is Button && c.Text.Replace("&", "") == _button)
                        button = (Button)c;
                }
                button.PerformClick();
            }
        }

        public static Action<Form> Fill(string text, string button)
        {
            return new Action<Form>(new Filler(text, button).Fill);
        }

        /// <summary>
        /// Answers the next modal dialogs (message boxes, ShowDialog forms) with the given results,
        /// in order, from a timer on the UI thread, so a test never leaves one waiting. Each answer
        /// may be a DialogResult, or an Action&lt;Form&gt; that fills the dialog in and closes it.
        /// Returns the captions of the dialogs answered, filled in as they are answered.
        /// </summary>
        public static System.Collections.Generic.List<string> Answer(params object[] answers)
        {
            DialogAnswerer answerer = new DialogAnswerer(answers);
            return answerer.Seen;
        }

        private class DialogAnswerer
        {
            public System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            private object[] _answers;
            private int _next = 0;
            private Form[] _known;
            private Timer _timer = new Timer();

            public DialogAnswerer(object[] answers)
            {
                _answers = answers;
                _known = Snapshot();
                _timer.Interval = 100;
                _timer.Tick += new EventHandler(this.timer_Tick);
                _timer.Start();
            }

            private void timer_Tick(object sender, EventArgs e)
            {
                foreach (Form f in Snapshot())
                {
                    if (Array.IndexOf(_known, f) >= 0 || !f.Modal || _next >= _answers.Length)
                        continue;
                    Seen.Add(f.Text);
                    object answer = _answers[_next++];
                    if (answer is Action<Form>)
                        ((Action<Form>)answer)(f);
                    else
                        f.DialogResult = (DialogResult)answer;
                    _known = Snapshot();
                }
                if (_next >= _answers.Length)
                    _timer.Stop();
            }

            public static Form[] Snapshot()
            {
                Form[] forms = new Form[Application.OpenForms.Count];
                ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                return forms;
            }
        }
    }
}
