using System;
using System.Windows.Forms;

namespace PSVeeterPrototype.Tests
{
    /// <summary>
    /// The tests start this assembly as a program of its own to see the program end. It answers
    /// the missing-key prompt with args[0] and the folder browser with args[1], writing a line for
    /// each, then runs the program's own Main.
    /// </summary>
    static class Child
    {
        [STAThread]
        static void Main(string[] args)
        {
            Backup.Start(form => Backup.Click(form, "Error", args[0]) && Say("asked"));
            Backup.Start(form => args.Length > 1 && Backup.Browser(form) != null && Backup.Click(form, form.Text, args[1]) && Say("browsed"));
            typeof(frmMain).Assembly.EntryPoint.Invoke(null, null);
        }

        static bool Say(string line)
        {
            Console.WriteLine(line);
            return true;
        }
    }
}
