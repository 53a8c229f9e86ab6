using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GarnoNex.Tests
{
    /// <summary>
    /// Drives the program's windows as a user would: reads private controls and answers dialogs.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// A main window as Program.Main starts it, shown. The message events of the library are
        /// static: the windows of earlier tests are unhooked from them first, as a new process would be.
        /// </summary>
        public static fBMain NewMain()
        {
            foreach (Type t in new[] { typeof(Binder.ProgramWeek.BProgramWeek), typeof(Binder.ProgramWeek.FileIO.BProgramWeekFileIO),
                typeof(Binder.ProgramWeek.ListViewAndTabs.BProgramWeekListViewAndTabs), typeof(Binder.ProgramWeek.FTP.BProgramWeekFTP), typeof(Binder.Threadings.BThreadings) })
                t.GetField("EventMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            fBMain f = new fBMain();
            f.Show();
            WaitFor(() => Field<ToolStripStatusLabel>(f, "tssMessage").Text == "Started");
            return f;
        }

        public static T Field<T>(object ob, string strName)
        {
            return (T)ob.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(ob);
        }

        public static void SetField(object ob, string strName, object value)
        {
            ob.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ob, value);
        }

        public static void Call(object ob, string strMethod, params object[] args)
        {
            ob.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ob, args);
        }

        /// <summary>
        /// Answers the dialogs that open while it lives, each answer in turn: every 100 ms the
        /// next answer is offered the open windows until it takes one.
        /// </summary>
        public sealed class Answers : IDisposable
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
            private readonly Func<Form, bool>[] answers;
            public int Given;
            public string LastText;

            public Answers(params Func<Form, bool>[] answers)
            {
                this.answers = answers;
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (Given < answers.Length && f.Visible && !(f is fBMain) && answers[Given](f))
                        {
                            Given++;
                            break;
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Stop();
                if (Given < answers.Length)
                    throw new Exception("dialogs answered: " + Given + " of " + answers.Length);
            }
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && match((T)c))
                    return (T)c;
                T found = Find(c, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Presses the button of that text once it can be pressed.
        /// </summary>
        public static Func<Form, bool> Press(string strButton, string strFormTextPart = "")
        {
            return f =>
            {
                Button bt = Find<Button>(f, b => b.Text == strButton && b.Enabled && b.Visible);
                if (bt == null || !f.Text.Contains(strFormTextPart))
                    return false;
                bt.PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Selects the list entry of that text and presses OK.
        /// </summary>
        public static Func<Form, bool> Pick(string strEntry)
        {
            return f =>
            {
                ListBox lb = Find<ListBox>(f, l => l.Items.Contains(strEntry));
                if (lb == null)
                    return false;
                lb.SelectedItem = strEntry;
                return Press("OK")(f);
            };
        }

        /// <summary>
        /// Types the text into the dialog's text box and presses OK.
        /// </summary>
        public static Func<Form, bool> Type(string strText)
        {
            return f =>
            {
                TextBox tb = Find<TextBox>(f, t => true);
                if (tb == null)
                    return false;
                tb.Text = strText;
                return Press("OK")(f);
            };
        }

        /// <summary>
        /// A file dialog: the path typed as the file name, then Open pressed.
        /// </summary>
        public static Func<Form, bool> OpenFile(string strPath)
        {
            return f =>
            {
                ComboBox cb = Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (cb == null)
                    return false;
                cb.Text = strPath;
                return Press("Open")(f);
            };
        }

        /// <summary>
        /// A message box whose text contains strText, answered with the button strButton.
        /// </summary>
        public static Func<Form, bool> Message(string strText, string strButton = "OK")
        {
            // Mono's message box draws its text itself and keeps it in the field msgbox_text
            return f =>
            {
                FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                return fi != null && ((string)fi.GetValue(f)).Contains(strText) && Press(strButton)(f);
            };
        }

        /// <summary>
        /// Pumps the message loop until the condition holds; fails after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int i32TimeoutMs = 20000)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(i32TimeoutMs);
            while (!condition())
            {
                if (DateTime.Now > dtEnd)
                    throw new TimeoutException("condition not met");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
