using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSVeeterPrototype.Tests
{
    /// <summary>
    /// A backup folder in a temporary directory, with the registry value pointing at it while it
    /// lives. Items are written as ITEM/SUB/param.sfo with a one-colour icon0.png beside them.
    /// </summary>
    sealed class Backup : IDisposable
    {
        public const string Key = @"HKEY_CURRENT_USER\Software\Sony Corporation\Content Manager Assistant\Settings";
        public const string Value = "ApplicationHomePath";
        public const byte Vita = 0x21, PspGame = 0x26, PspSave = 0x3B, Mini = 0x24;

        readonly object savedValue = Registry.GetValue(Key, Value, null);
        readonly List<Timer> timers = new List<Timer>();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "veeter-" + Guid.NewGuid().ToString("N"));

        public Backup()
        {
            Directory.CreateDirectory(Root);
            Registry.SetValue(Key, Value, Root);
        }

        /// <summary>Writes an item and returns its .sfo path. Title and ID go to the byte
        /// offsets that frmMain reads for the type; the title ends in a 0F byte.</summary>
        public string Add(string item, string sub, byte type, string title, string id, Color icon)
        {
            int titleAt, idAt;
            switch (type)
            {
                case Vita: titleAt = 596; idAt = 3284; break;
                case PspGame: titleAt = 344; idAt = 296; break;
                case PspSave: titleAt = 4784; idAt = 1296; break;
                default: titleAt = 460; idAt = 408; break;
            }
            byte[] data = new byte[Math.Max(titleAt, idAt) + 64];
            data[0x54] = type;
            byte[] titleBytes = Encoding.UTF8.GetBytes(title);
            titleBytes.CopyTo(data, titleAt);
            data[titleAt + titleBytes.Length] = 0x0F;
            Encoding.ASCII.GetBytes(id).CopyTo(data, idAt);

            string folder = Path.Combine(Root, item, sub);
            Directory.CreateDirectory(folder);
            string sfo = Path.Combine(folder, "param.sfo");
            File.WriteAllBytes(sfo, data);
            using (Bitmap bitmap = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(icon);
                bitmap.Save(Path.Combine(folder, "icon0.png"), ImageFormat.Png);
            }
            return sfo;
        }

        public string AddFile(string relativePath, byte[] data)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>Creates and shows the main window, as Program does.</summary>
        public static frmMain Open()
        {
            frmMain form = new frmMain();
            form.Show();
            return form;
        }

        public static void RemoveKey()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Sony Corporation", false);
        }

        public void Dispose()
        {
            timers.ForEach(timer => timer.Dispose());
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
            if (savedValue == null) RemoveKey();
            else Registry.SetValue(Key, Value, savedValue);
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Starts a timer on this thread. It keeps ticking while a modal dialog runs, and on each
        /// tick hands every open form to act, until act returns true for one.
        /// </summary>
        public static Timer Start(Func<Form, bool> act)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (act(form))
                    {
                        timer.Stop();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Like Start, with the timer ended when the backup is.</summary>
        public void WhenShown(Func<Form, bool> act)
        {
            timers.Add(Start(act));
        }

        /// <summary>The folder browser that form shows, or null when it shows none.</summary>
        public static FolderBrowserDialog Browser(Form form)
        {
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
            return owner == null ? null : owner.GetValue(form) as FolderBrowserDialog;
        }

        /// <summary>Clicks the button with the given text on a form titled caption.</summary>
        public static bool Click(Form form, string caption, string button)
        {
            if (form.Text != caption) return false;
            form.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick();
            return true;
        }
    }
}
