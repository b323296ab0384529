/*
 * Exercises the main window against a throwaway backup folder: each test gets a fresh Backup,
 * opens frmMain, and reads or drives its tree, detail panel and context menu. Modal prompts and
 * folder browsers are answered by timers queued before the call that blocks on them. Two tests run
 * a separate Child process instead, because there the program is meant to end. The fixture holds
 * five readable items, one per type slot, plus two files the scan cannot classify.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PSVeeterPrototype.Tests
{
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own temporary root and
        /// registry value, which Dispose restores; the assembly turns off parallel runs because
        /// they share that one registry value.
        /// </summary>
        readonly Backup backup = new Backup();
        readonly string zeta, alpha, racer, save, tiny, tooShort, oddType;

        public FrmMainTests()
        {
            zeta = backup.Add("PCSB00001", "sce_sys", Backup.Vita, "Zeta Quest", "PCSB00001", Color.Red);
            // The trademark sign (E2 84 A2) is dropped, and so is the C2 lead byte of the registered sign.
            alpha = backup.Add("PCSB00002", "sce_sys", Backup.Vita, "Alpha\u2122\u00AE", "PCSB00002", Color.Lime);
            racer = backup.Add("ULES00001", "GAME", Backup.PspGame, "Racer", "ULES00001", Color.Blue);
            save = backup.Add("SAVEDATA", "ULES00001DATA", Backup.PspSave, "Save One", "ULES00002", Color.Yellow);
            tiny = backup.Add("NPEZ00001", "GAME", Backup.Mini, "Tiny", "NPEZ00003", Color.Cyan);
            // 84 bytes stop just short of offset 0x54, where Add puts the type byte, so this file
            // has no type at all.
            tooShort = backup.AddFile(Path.Combine("X", "Y", "short.sfo"), new byte[84]);
            byte[] other = new byte[200];
            other[0x54] = 0x05;
            // 0x05 matches none of the four type constants.
            oddType = backup.AddFile(Path.Combine("X", "Z", "other.sfo"), other);
            // Zeta Quest's folder, two levels above its .sfo, holds 1,234,567 bytes in all.
            long held = new FileInfo(zeta).Length + new FileInfo(Path.Combine(Path.GetDirectoryName(zeta), "icon0.png")).Length;
            backup.AddFile(Path.Combine("PCSB00001", "data", "pad.bin"), new byte[1234567 - held]);
        }

        public void Dispose()
        {
            backup.Dispose();
        }

        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
        }

        /// <summary>
        /// Tree nodes are keyed by their .sfo path, so each item is found by the path Add returned.
        /// </summary>
        static TreeNode Item(TreeView tree, string sfo)
        {
            return tree.Nodes.Find(sfo, true).Single();
        }

        static void AssertPanel(Form form, bool shown)
        {
            foreach (string name in new[] { "lblTitle", "lTitle", "lblID", "lID", "lblSize", "lSize" })
            {
                Assert.Equal(shown, Backup.Find<Label>(form, name).Visible);
            }
            Assert.Equal(shown, Backup.Find<PictureBox>(form, "picItem").Image != null);
        }

        /// <summary>Points the open folder browser at path and clicks its OK.</summary>
        static bool ChooseFolder(Form form, string path)
        {
            FolderBrowserDialog dialog = Backup.Browser(form);
            if (dialog == null) return false;
            dialog.SelectedPath = path;
            return Backup.Click(form, form.Text, "OK");
        }

        /// <summary>Runs Child as a program of its own, with an empty registry.</summary>
        string RunChild(string answers)
        {
            string home = Directory.CreateDirectory(Path.Combine(backup.Root, "home")).FullName;
            // The answers string is appended after the quoted assembly path and split on spaces,
            // so "Yes Cancel" becomes args[0] and args[1].
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(Child).Assembly.CodeBase).LocalPath + "\" " + answers);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            // A new, empty HOME folder under the root is what gives the child the empty registry.
            start.EnvironmentVariables["HOME"] = home;
            using (Process child = Process.Start(start))
            {
                // Reading all output before waiting keeps a full pipe from blocking the child.
                // Even No and Cancel must end with exit code 0.
                string output = child.StandardOutput.ReadToEnd();
                Assert.True(child.WaitForExit(60000));
                Assert.Equal(0, child.ExitCode);
                return output;
            }
        }

        [Fact]
        public void MissingKeyAsksForTheFolderAndYesScansTheChosenOne()
        {
            // Dispose puts the saved value back, or deletes the key again, when the test ends.
            Backup.RemoveKey();
            bool asked = false, browsed = false;
            // The lambda returns Click's result, so the timer stops on the tick that clicked,
            // leaving asked true.
            backup.WhenShown(form => asked = Backup.Click(form, "Error", "Yes"));
            backup.WhenShown(form => browsed = ChooseFolder(form, backup.Root));

            // Open only returns once both modal steps are answered, since these timers keep
            // ticking inside their loops.
            TreeView tree = Backup.Find<TreeView>(Backup.Open(), "tvContentTree");

            Assert.True(asked);
            Assert.True(browsed);
            Assert.Equal(new[] { "Alpha\u00AE", "Zeta Quest" }, Texts(tree.Nodes["PSV"].Nodes));
        }

        [Fact]
        public void NoOrCancelAtThePromptEndsTheProgram()
        {
            // With No, the browser timer never fires, so only one line is printed; with Yes then
            // Cancel, both are.
            Assert.Equal("asked\n", RunChild("No"));
            Assert.Equal("asked\nbrowsed\n", RunChild("Yes Cancel"));
        }

        [Fact]
        public void ScanSortsEveryFileUnderItsTypeWithItsOwnIcon()
        {
            frmMain form = Backup.Open();
            TreeView tree = Backup.Find<TreeView>(form, "tvContentTree");

            Assert.Equal("Veeter " + typeof(frmMain).Assembly.GetName().Version.ToString(2), form.Text);
            Assert.Equal(new[] { "Playstation Mini", "Playstation Portable", "Playstation Vita", "Unknown" }, Texts(tree.Nodes));
            Assert.Equal(new[] { "Alpha\u00AE", "Zeta Quest" }, Texts(tree.Nodes["PSV"].Nodes));
            Assert.Equal(new[] { "Racer" }, Texts(tree.Nodes["PSP"].Nodes["PSPG"].Nodes));
            Assert.Equal(new[] { "Save One" }, Texts(tree.Nodes["PSP"].Nodes["PSPS"].Nodes));
            Assert.Equal(new[] { "Tiny" }, Texts(tree.Nodes["PSM"].Nodes));
            // Unknown entries show their full file path and keep the order of these two files.
            Assert.Equal(new[] { tooShort, oddType }, Texts(tree.Nodes["UNK"].Nodes));
            Assert.All(tree.Nodes["UNK"].Nodes.Cast<TreeNode>(), node => Assert.Equal(Color.Red, node.ForeColor));

            foreach (var item in new[] { Tuple.Create(zeta, Color.Red), Tuple.Create(alpha, Color.Lime), Tuple.Create(racer, Color.Blue), Tuple.Create(save, Color.Yellow), Tuple.Create(tiny, Color.Cyan) })
            {
                // Add draws 8x8 icons, so pixel (8,8) exists only in the larger image held by the
                // tree's list; since each icon is one colour, that pixel shows it.
                Bitmap icon = (Bitmap)tree.ImageList.Images[Item(tree, item.Item1).ImageIndex];
                Assert.Equal(item.Item2.ToArgb(), icon.GetPixel(8, 8).ToArgb());
            }
            // The check covers the PSPG node and each top-level node that has children.
            Assert.All(tree.Nodes.Find("PSPG", true).Concat(tree.Nodes.Cast<TreeNode>()).Where(node => node.Nodes.Count > 0), node => Assert.True(node.IsExpanded));
        }

        [Fact]
        public void SelectingAnItemShowsItsIconTitleIdAndSize()
        {
            frmMain form = Backup.Open();
            TreeView tree = Backup.Find<TreeView>(form, "tvContentTree");

            foreach (var item in new[] { Tuple.Create(racer, "Racer", "ULES00001"), Tuple.Create(save, "Save One", "ULES00002"), Tuple.Create(tiny, "Tiny", "NPEZ00003"), Tuple.Create(zeta, "Zeta Quest", "PCSB00001") })
            {
                tree.SelectedNode = Item(tree, item.Item1);
                AssertPanel(form, true);
                Assert.Equal(item.Item2, Backup.Find<Label>(form, "lblTitle").Text);
                Assert.Equal(item.Item3, Backup.Find<Label>(form, "lblID").Text);
            }
            // Only the last selection, Zeta Quest, is checked here: 1,234,567 bytes read as 1.23.
            // Concatenating the double uses the current culture, so the decimal separator matches.
            Assert.Equal(1.23 + " Mb", Backup.Find<Label>(form, "lblSize").Text);
        }

        [Fact]
        public void SelectingACategoryOrAnUnknownEntryLeavesThePanelEmpty()
        {
            frmMain form = Backup.Open();
            TreeView tree = Backup.Find<TreeView>(form, "tvContentTree");

            foreach (TreeNode node in new[] { tree.Nodes["PSV"], tree.Nodes["PSP"].Nodes["PSPS"], tree.Nodes["UNK"].Nodes[0] })
            {
                // Zeta is selected first each time so the panel is filled; otherwise an empty
                // panel would pass without being cleared.
                tree.SelectedNode = Item(tree, zeta);
                tree.SelectedNode = node;
                AssertPanel(form, false);
            }
        }

        [Fact]
        public void CollapseClearsThePanelAndCollapsesTheTree()
        {
            frmMain form = Backup.Open();
            TreeView tree = Backup.Find<TreeView>(form, "tvContentTree");
            tree.SelectedNode = Item(tree, zeta);

            Backup.Find<Button>(form, "btnCollapse").PerformClick();

            AssertPanel(form, false);
            Assert.All(tree.Nodes.Cast<TreeNode>(), node => Assert.False(node.IsExpanded));
        }
        /// <summary>Selects the node, opens the tree's menu and reports whether it opened.</summary>
        static bool OpenMenu(TreeView tree, TreeNode node)
        {
            // The menu depends on the selected node, so selecting comes first; closing afterwards
            // lets the next call start from a closed menu.
            tree.SelectedNode = node;
            tree.ContextMenuStrip.Show(tree, Point.Empty);
            bool opened = tree.ContextMenuStrip.Visible;
            tree.ContextMenuStrip.Close();
            return opened;
        }

        [Fact]
        public void MenuOpensOnlyOnAnItemOutsideUnknown()
        {
            TreeView tree = Backup.Find<TreeView>(Backup.Open(), "tvContentTree");

            Assert.False(OpenMenu(tree, tree.Nodes["PSV"]));
            Assert.False(OpenMenu(tree, tree.Nodes["PSP"].Nodes["PSPS"]));
            Assert.False(OpenMenu(tree, tree.Nodes["UNK"].Nodes[0]));
            Assert.True(OpenMenu(tree, Item(tree, racer)));
        }

        /// <summary>Deletes the item through its menu, answering the confirmation.</summary>
        void Delete(TreeView tree, string sfo, string answer)
        {
            bool asked = false;
            // The timer must be queued before the click, because the confirmation is modal and
            // PerformClick returns only after it is answered.
            backup.WhenShown(form => asked = Backup.Click(form, "Delete?", answer));
            Assert.True(OpenMenu(tree, Item(tree, sfo)));
            // The first menu entry is the delete command.
            tree.ContextMenuStrip.Items[0].PerformClick();
            Assert.True(asked);
        }

        [Fact]
        public void DeleteRemovesTheItemFolderAfterYesOnly()
        {
            TreeView tree = Backup.Find<TreeView>(Backup.Open(), "tvContentTree");
            string folder = Path.Combine(backup.Root, "PCSB00001");

            Delete(tree, zeta, "No");
            Assert.True(Directory.Exists(folder));
            Assert.Equal(new[] { "Alpha\u00AE", "Zeta Quest" }, Texts(tree.Nodes["PSV"].Nodes));

            Delete(tree, zeta, "Yes");
            // For a game, the folder two levels above the .sfo is removed.
            Assert.False(Directory.Exists(folder));
            Assert.Equal(new[] { "Alpha\u00AE" }, Texts(tree.Nodes["PSV"].Nodes));
        }

        [Fact]
        public void DeleteOfASaveGameRemovesOnlyItsOwnFolder()
        {
            TreeView tree = Backup.Find<TreeView>(Backup.Open(), "tvContentTree");

            Delete(tree, save, "Yes");

            // For a save, only the .sfo's own folder goes, so the shared SAVEDATA parent stays.
            Assert.False(Directory.Exists(Path.GetDirectoryName(save)));
            Assert.True(Directory.Exists(Path.Combine(backup.Root, "SAVEDATA")));
            Assert.Empty(tree.Nodes["PSP"].Nodes["PSPS"].Nodes);
        }
    }
}
