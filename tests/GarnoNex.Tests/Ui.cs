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
        public static T Field<T>(object ob, string strName)
        {
            return (T)ob.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(ob);
        }

        public static void Call(object ob, string strMethod, params object[] args)
        {
            ob.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ob, args);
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
