/*
 * Builds a window that lists content found under one folder, read from a registry value or picked
 * by the user. Every .sfo file below that folder is classified by one byte. Each classified file
 * gets a title, ID, folder size and icon path, stored in one of four sorted dictionaries keyed by
 * the .sfo path and shown as a leaf with its own icon. The constructor has to run in a fixed
 * order: find the folder, create the category nodes, list the files, then add content, because
 * fnAddContent finds categories by node key. Each leaf's Name is the same .sfo path: the selection
 * handler uses it to look up details, and the delete handler uses it to find the folder to remove.
 * AfterSelect also records tnLastSelectedNode, which the context menu's Opening and Click handlers
 * read.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Win32;

namespace PSVeeterPrototype
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// These are the content-type codes that fnCheckContentType returns; -1 marks an
        /// unrecognised byte and 0 is never returned. fnGetName and fnGetID switch on the same
        /// codes to choose a start position. intPSV and intPSPG are also used as ImageList indexes
        /// in fnSetupTreeView.
        /// </summary>
        private const int intPSV = 1, intPSPG = 2, intPSPS = 3, intPSM = 4;

        /// <summary>
        /// Holds details for one scanned item. It is filled once in fnAddContent and afterwards
        /// only read by tvContentTree_AfterSelect. strSFOFilename repeats the dictionary key, and
        /// strSize is already formatted text such as "2.35 Mb".
        /// </summary>
        struct PSVitaApp
        {
            public string strSFOFilename, strTitle, strImageFilename, strID, strSize;
        }
        struct PSPSPGame
        {
            public string strSFOFilename, strTitle, strImageFilename, strID, strSize;
        }
        struct PSPSavegame
        {
            public string strSFOFilename, strTitle, strImageFilename, strID, strSize;
        }
        struct PSMini
        {
            public string strSFOFilename, strTitle, strImageFilename, strID, strSize;
        }

        /// <summary>
        /// Root folder that fnLoadSFOs searches. It is set once in the constructor, before any
        /// scan.
        /// </summary>
        private string strVitaDirectory;
        /// <summary>
        /// Holds every .sfo path found under strVitaDirectory, in the order Directory.GetFiles
        /// returned them; fnAddContent walks it once.
        /// </summary>
        private ArrayList alSFOList;
        /// <summary>
        /// Node most recently selected, read by both context menu handlers. It starts as a detached
        /// TreeNode whose Level is 0, so the menu stays closed until something is selected.
        /// </summary>
        private TreeNode tnLastSelectedNode;
        /// <summary>
        /// One dictionary per content type, each keyed by the full .sfo path, which is also the
        /// Name of that item's tree node. The keys are distinct because they all come from one file
        /// listing.
        /// </summary>
        SortedDictionary<string, PSVitaApp> alPSVita;
        SortedDictionary<string, PSPSPGame> alPSPGame;
        SortedDictionary<string, PSPSavegame> alPSPSavegame;
        SortedDictionary<string, PSMini> alPSMini;

        public frmMain()
        {
            InitializeComponent();
            // Must run first because fnLoadSFOs needs the folder. If the user declines or cancels,
            // fnGetVitaDirectory ends the process before the form is ever shown.
            strVitaDirectory = fnGetVitaDirectory();
            tnLastSelectedNode = new TreeNode();

            alSFOList = new ArrayList();
            alPSVita = new SortedDictionary<string, PSVitaApp>();
            alPSPGame = new SortedDictionary<string, PSPSPGame>();
            alPSPSavegame = new SortedDictionary<string, PSPSavegame>();
            alPSMini = new SortedDictionary<string, PSMini>();

            Assembly assem = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assem.Location);

            string strVFile = fvi.ProductVersion;
            this.Text = "Veeter " + strVFile.Remove(3, strVFile.Length - 3);

            tvContentTree.ImageList = ilItem;
            // The category nodes must exist before fnAddContent, which reaches them by key: "PSV",
            // "PSP" with its children "PSPG" and "PSPS", "PSM" and "UNK".
            fnSetupTreeView();
            fnLoadSFOs();
            fnAddContent();

            // Sorting by text reorders both categories and items, so the tree order does not
            // follow the scan order.
            tvContentTree.Sort();
            tvContentTree.ExpandAll();

        }

        private string fnGetVitaDirectory()
        {
            string strSubKey = @"HKEY_CURRENT_USER\Software\Sony Corporation\Content Manager Assistant\Settings";
            // Registry.GetValue returns the given empty-string default when the value is missing
            // and null when the key is missing. Convert.ToString turns null into an empty string,
            // so both cases reach the prompt below.
            string strDirectory = Convert.ToString(Registry.GetValue(strSubKey, @"ApplicationHomePath", string.Empty));

            if (strDirectory == string.Empty)
            {
                DialogResult result = MessageBox.Show(null, "Could not find Content Manager Assistant's \"Applications/Backup Files\" Path in Registry,\nLocate it manually? (Clicking No will close the program).", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    FolderBrowserDialog fbdPath = new FolderBrowserDialog();
                    fbdPath.Description = "Select the location of your \"Applications/Backup Files\", as set in your Content Manager Assistant.";

                    DialogResult result2 = fbdPath.ShowDialog();

                    // Environment.Exit ends the whole process from inside the form constructor, so
                    // the caller never receives an empty path from either refusal.
                    if (result2 == DialogResult.Cancel)
                    {
                        Environment.Exit(0);
                    }
                    else
                    {
                        strDirectory = fbdPath.SelectedPath;
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }

            return strDirectory;
        }

        private void fnLoadSFOs()
        {
            // Recurses into every subfolder in a single call, so the whole list exists before any
            // file is opened.
            foreach (string strFilename in Directory.GetFiles(strVitaDirectory, @"*.sfo", SearchOption.AllDirectories))
            {
                alSFOList.Add(strFilename);
            }
        }

        private void fnSetupTreeView()
        {
            // The last two arguments are ImageList indexes. The PSV root uses 1, the PSP root and
            // both of its children use 2, and the PSM root uses the literal 3. The UNK root is
            // given no image index.
            tvContentTree.Nodes.Add(@"PSV", @"Playstation Vita", intPSV, intPSV);
            tvContentTree.Nodes.Add(@"PSP", @"Playstation Portable", intPSPG, intPSPG);
            tvContentTree.Nodes[@"PSP"].Nodes.Add(@"PSPG", @"Playstation Portable Game", intPSPG, intPSPG);
            tvContentTree.Nodes[@"PSP"].Nodes.Add(@"PSPS", @"Playstation Portable Save Game", intPSPG, intPSPG);
            tvContentTree.Nodes.Add(@"PSM", @"Playstation Mini", 3, 3);
            tvContentTree.Nodes.Add(@"UNK", @"Unknown");
        }

        /// <summary>
        /// Classifies an .sfo by the single byte at offset 84 and returns one of the int constants
        /// or -1.
        /// </summary>
        private int fnCheckContentType(string strSFO)
        {
            int intRetVal = 0;

            string strHex = string.Empty;

            using (FileStream fileStream = File.Open(strSFO, FileMode.Open, FileAccess.Read))
            {
                fileStream.Seek(84, SeekOrigin.Begin);
                // ToString("X") prints uppercase with no leading zero, so the cases below are
                // matched as uppercase text. In a file shorter than 85 bytes, ReadByte returns -1,
                // which prints as "FFFFFFFF" and falls to the default case.
                strHex = fileStream.ReadByte().ToString("X");
            }

            switch (strHex)
            {
                case @"21":
                    intRetVal = intPSV;
                    break;
                case @"26":
                    intRetVal = intPSPG;
                    break;
                case @"3B":
                    intRetVal = intPSPS;
                    break;
                case @"24":
                    intRetVal = intPSM;
                    break;
                default:
                    intRetVal = -1;
                    break;
            }
            return intRetVal;
        }

        private void fnAddContent()
        {
            // Each file ends up as exactly one leaf: either a typed leaf whose details sit in a
            // dictionary, or a red leaf under UNK.
            foreach (string strSFO in alSFOList)
            {
                switch (fnCheckContentType(strSFO))
                {
                    // Each block adds one icon to ilItem and gives the new node index Count - 1,
                    // the image just added. That Add must stay directly before the node is
                    // created. The four category icons occupy indexes 0 to 3, so item icons start
                    // at 4. Icons are read into memory, so no icon file stays open and the delete
                    // handler can remove the item's folder.
                    case intPSV:
                        //Add PSV to PSVita dictionary
                        PSVitaApp psvita = new PSVitaApp();
                        // Title and ID are read from type-specific positions, so the type code
                        // chosen above also decides where the text is taken from.
                        psvita.strTitle = fnGetName(strSFO, intPSV);
                        psvita.strSFOFilename = strSFO;
                        psvita.strImageFilename = fnGetImage(strSFO);
                        psvita.strID = fnGetID(strSFO, intPSV);
                        psvita.strSize = fnGetSize(strSFO);
                        // Dictionary.Add throws on a repeated key, but here the keys are distinct
                        // paths from one listing.
                        alPSVita.Add(strSFO, psvita);

                        //Add image to imagelist
                        ilItem.Images.Add(Image.FromStream(new MemoryStream(File.ReadAllBytes(fnGetImage(strSFO)))));

                        //Add node to tree
                        tvContentTree.Nodes[@"PSV"].Nodes.Add(strSFO, psvita.strTitle, ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;

                    case intPSPG:
                        //Add PSPG to PSPGame dictionary
                        PSPSPGame pspspgame = new PSPSPGame();
                        pspspgame.strTitle = fnGetName(strSFO, intPSPG);
                        pspspgame.strSFOFilename = strSFO;
                        pspspgame.strImageFilename = fnGetImage(strSFO);
                        pspspgame.strID = fnGetID(strSFO, intPSPG);
                        pspspgame.strSize = fnGetSize(strSFO);
                        alPSPGame.Add(strSFO, pspspgame);

                        //Add image to imagelist
                        ilItem.Images.Add(Image.FromStream(new MemoryStream(File.ReadAllBytes(fnGetImage(strSFO)))));

                        //Add node to tree
                        tvContentTree.Nodes[@"PSP"].Nodes[@"PSPG"].Nodes.Add(strSFO, fnGetName(strSFO, intPSPG), ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;

                    case intPSPS:
                        //Add PSPS to PSPSavegame dictionary
                        PSPSavegame pspspsavegame = new PSPSavegame();
                        pspspsavegame.strTitle = fnGetName(strSFO, intPSPS);
                        pspspsavegame.strSFOFilename = strSFO;
                        pspspsavegame.strImageFilename = fnGetImage(strSFO);
                        pspspsavegame.strID = fnGetID(strSFO, intPSPS);
                        pspspsavegame.strSize = fnGetSize(strSFO);
                        alPSPSavegame.Add(strSFO, pspspsavegame);

                        //Add image to imagelist
                        ilItem.Images.Add(Image.FromStream(new MemoryStream(File.ReadAllBytes(fnGetImage(strSFO)))));

                        //Add node to tree
                        tvContentTree.Nodes[@"PSP"].Nodes[@"PSPS"].Nodes.Add(strSFO, fnGetName(strSFO, intPSPS), ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;

                    case intPSM:
                        //Add PSM to PSMini dictionary
                        PSMini psmini = new PSMini();
                        psmini.strTitle = fnGetName(strSFO, intPSM);
                        psmini.strSFOFilename = strSFO;
                        psmini.strImageFilename = fnGetImage(strSFO);
                        psmini.strID = fnGetID(strSFO, intPSM);
                        psmini.strSize = fnGetSize(strSFO);
                        alPSMini.Add(strSFO, psmini);

                        //Add image to imagelist
                        ilItem.Images.Add(Image.FromStream(new MemoryStream(File.ReadAllBytes(fnGetImage(strSFO)))));

                        //Add node to tree
                        tvContentTree.Nodes[@"PSM"].Nodes.Add(strSFO, fnGetName(strSFO, intPSM), ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;

                    default:
                        // This node is built by hand. Its Name stays empty, so it has no
                        // dictionary entry. Its Text is the full .sfo path, shown in red.
                        TreeNode tn = new TreeNode();
                        tn.ForeColor = Color.Red;
                        tn.Text = strSFO;
                        tvContentTree.Nodes[@"UNK"].Nodes.Add(tn);
                        break;
                }
            }
        }

        /// <summary>
        /// Measures the item folder two levels above the .sfo, so for ...\ITEM\SUB\x.sfo it counts
        /// everything under ITEM.
        /// </summary>
        private string fnGetSize(string strFilename)
        {
            DirectoryInfo diFolder = Directory.GetParent(strFilename);
            DirectoryInfo diItemFolder = Directory.GetParent(diFolder.FullName);

            double len = DirSize(diItemFolder);
            // Divides by 1,000,000 and rounds to two places, so 2,345,678 bytes gives "2.35 Mb".
            // The number is formatted with the current culture.
            return Math.Round(len / 1000000, 2) + " Mb";
        }

        /// <summary>
        /// Sums file lengths recursively, depth first, and returns 0 for an empty folder. The total
        /// is kept as a double.
        /// </summary>
        public static double DirSize(DirectoryInfo d)
        {
            double size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                size += DirSize(di);
            }
            return size;
        }

        /// <summary>
        /// Turns each pair of hex digits into one character. The loop stops at Length - 2, so a
        /// trailing odd digit is dropped: "414" gives "A".
        /// </summary>
        private string HexString2Ascii(string hexString)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                sb.Append(Convert.ToString(Convert.ToChar(int.Parse(hexString.Substring(i, 2), NumberStyles.HexNumber))));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Decodes a title by loading the whole file as hex text and reading byte pairs from a
        /// per-type start position until a stop pair. An unknown mode leaves the start at 0.
        /// </summary>
        private string fnGetName(string strFilename, int intMode)
        {
            string strName = "";
            int intBegin = 0;

            switch (intMode)
            {
                case intPSV:
                    // Positions count hex digits in strHex, which begins at file byte 1. Scanning
                    // starts at index intBegin + 1, so 1189 starts at index 1190, the first digit
                    // of file byte 596. Every start value here is odd, so scanning always begins
                    // on the first digit of a byte.
                    intBegin = 1189;
                    break;

                case intPSPG:
                    intBegin = 685;
                    break;

                case intPSPS:
                    intBegin = 9565;
                    break;

                case intPSM:
                    intBegin = 917;
                    break;
            }

            FileStream fs = new FileStream(strFilename, FileMode.Open, FileAccess.Read);
            // ReadFully starts with a 4-byte buffer and keeps doubling it, so the whole file is
            // loaded.
            byte[] arrSFO = ReadFully(fs, 4);
            fs.Close();
            // FF bytes become 00 before the hex text is made, so a replacement never spans two
            // bytes' digits; E284A2 is replaced in the whole file text. Both turn into 00 pairs,
            // which the final loop skips.
            string strHex = HexStr(Array.ConvertAll(arrSFO, b => b == 0xFF ? (byte)0 : b)).Replace("E284A2", "000000");
            ArrayList alChars = new ArrayList();
            // intDigitsHeld alternates between 0 and 1. Digits are therefore taken strictly in
            // pairs from the start position, and each pair is one byte.
            int intDigitsHeld = 0;
            string strFirstDigit = "";

            for (int i = 0; i < strHex.Length; i++)
            {
                if (i > intBegin)
                {
                    if (intDigitsHeld == 0)
                    {
                        strFirstDigit = strHex[i].ToString();
                        intDigitsHeld = 1;
                    }
                    else
                    {
                        // A pair of 0f or af ends the title. Setting i to Length makes the for
                        // condition fail after the increment.
                        if ((strFirstDigit.ToLower() + strHex[i].ToString().ToLower() == "0f") || (strFirstDigit.ToLower() + strHex[i].ToString().ToLower() == "af"))
                        {
                            i = strHex.Length; //Exit for loop
                        }
                        else
                        {
                            // A c2 pair is dropped: it is neither stored nor treated as a stop.
                            if (strFirstDigit.ToLower() + strHex[i].ToString().ToLower() != "c2")
                            {
                                alChars.Add(strFirstDigit + strHex[i].ToString());
                                intDigitsHeld = 0;
                            }
                            else
                            {
                                intDigitsHeld = 0;
                            }
                        }
                    }
                }
            }

            // Stored 00 pairs, including those from the replacements above, are skipped. Every
            // other pair becomes the char with that numeric code, one char per byte.
            foreach (string strItem in alChars)
            {
                if (strItem != "00")
                {
                    strName = strName + Convert.ToChar(Convert.ToUInt32(strItem.Substring(0, 2), 16));
                }
            }

            return strName;
        }

        /// <summary>
        /// Works like fnGetName but with no byte replacement, and it stops at the first 00 pair
        /// instead of 0f or af. For Vita, 6565 starts the scan at index 6566, which is file byte
        /// 3284.
        /// </summary>
        private string fnGetID(string strFilename, int intMode)
        {
            string strID = "";
            int intBegin = 0;

            switch (intMode)
            {
                case intPSV:
                    intBegin = 6565;
                    break;

                case intPSPG:
                    intBegin = 589;
                    break;

                case intPSPS:
                    intBegin = 2589;
                    break;

                case intPSM:
                    intBegin = 813;
                    break;
            }

            FileStream fs = new FileStream(strFilename, FileMode.Open, FileAccess.Read);
            byte[] arrSFO = ReadFully(fs, 4);
            fs.Close();
            string strHex = HexStr(arrSFO);
            ArrayList alChars = new ArrayList();
            int intDigitsHeld = 0;
            string strFirstDigit = "";

            for (int i = 0; i < strHex.Length; i++)
            {
                if (i > intBegin)
                {
                    if (intDigitsHeld == 0)
                    {
                        strFirstDigit = strHex[i].ToString();
                        intDigitsHeld = 1;
                    }
                    else
                    {
                        // Because 00 is the terminator here, alChars never holds "00", and the
                        // later filter removes nothing.
                        if (strFirstDigit.ToLower() + strHex[i].ToString().ToLower() == "00")
                        {
                            i = strHex.Length; //Exit for loop
                        }
                        else
                        {
                            alChars.Add(strFirstDigit + strHex[i].ToString());
                            intDigitsHeld = 0;
                        }
                    }
                }
            }

            foreach (string strItem in alChars)
            {
                if (strItem != "00")
                {
                    strID = strID + Convert.ToChar(Convert.ToUInt32(strItem.Substring(0, 2), 16));
                }
            }

            return strID;
        }

        /// <summary>
        /// The icon is expected next to the .sfo, so ...\ITEM\SUB\x.sfo gives
        /// ...\ITEM\SUB\icon0.png. fnAddContent passes this path to File.ReadAllBytes without a check,
        /// so a missing icon throws out of the form constructor.
        /// </summary>
        private string fnGetImage(string strFilename)
        {
            return strFilename.Replace(strFilename.Split(new char[] { Path.DirectorySeparatorChar })[strFilename.Split(new char[] { Path.DirectorySeparatorChar }).Length - 1], "icon0.png");
        }

        /// <summary>
        /// Reads until Read returns 0, doubling the buffer whenever it fills, and returns an array
        /// sized to the bytes read. For a 10-byte file the buffer grows 4 → 8 → 16 and is then
        /// trimmed to 10. An empty stream gives an empty array.
        /// </summary>
        public static byte[] ReadFully(Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // This single probe byte tells a full buffer at end of stream apart from one
                    // that must grow. If it is -1, the buffer is returned as is and is already the
                    // exact size.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    // The probe byte is stored at position read, so no data is lost when the
                    // buffer grows.
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte after a "00" prefix. A nibble plus 0x30 gives
        /// '0' to '9', and plus 0x37 gives 'A' to 'F'. Remove(0, 4) then drops the prefix and the
        /// first byte's digits, so {0x01, 0xAB, 0x0F} gives "AB0F". An empty array leaves only two
        /// characters, and Remove throws.
        /// </summary>
        public static string HexStr(byte[] p)
        {
            var hex = new char[p.Length * 2 + 2];

            hex[0] = '0';
            hex[1] = '0';

            byte b;
            // j advances twice per byte, once in the loop header and once through ++j, so each
            // byte fills two slots.
            for (int i = 0, j = 2; i < p.Length; i++, j++)
            {
                b = ((byte)(p[i] >> 4));
                hex[j] = (char)(b > 9 ? b + 0x37 : b + 0x30);
                b = ((byte)(p[i] & 0xF));
                hex[++j] = (char)(b > 9 ? b + 0x37 : b + 0x30);
            }
            return new string(hex).Remove(0, 4);
        }

        /// <summary>
        /// Clears the detail pane first. Then, for a leaf, it picks the dictionary by the parent's
        /// text and looks up the entry by the node's Name.
        /// </summary>
        private void tvContentTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tnLastSelectedNode = tvContentTree.SelectedNode;

            // Disposing the old picture frees its bitmap before it is replaced. Images are built
            // from a MemoryStream over the file bytes, so the icon file is not held open.
            if (picItem.Image != null) picItem.Image.Dispose();
            picItem.Image = null;
            lblTitle.Text = String.Empty;
            lblID.Text = string.Empty;
            lblID.Visible = false;
            lID.Visible = false;
            lblTitle.Visible = false;
            lTitle.Visible = false;
            lblSize.Visible = false;
            lSize.Visible = false;

            // Only nodes without children show details. A leaf whose parent text matches no case,
            // such as an UNK leaf or an empty PSP subcategory, leaves the pane cleared.
            if (e.Node.Nodes.Count == 0)
            {
                // The empty catch hides any failure in this block. That includes a missing icon
                // file and the NullReferenceException from a childless top-level node, whose
                // Parent is null. In both cases the pane stays cleared.
                try
                {
                    switch (e.Node.Parent.Text)
                    {
                        case @"Playstation Vita":
                            picItem.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(alPSVita[e.Node.Name].strImageFilename)));
                            lblTitle.Text = alPSVita[e.Node.Name].strTitle;
                            lblID.Text = alPSVita[e.Node.Name].strID;
                            lblSize.Text = alPSVita[e.Node.Name].strSize;

                            lblID.Visible = true;
                            lID.Visible = true;
                            lblTitle.Visible = true;
                            lTitle.Visible = true;
                            lblSize.Visible = true;
                            lSize.Visible = true;

                            break;

                        case @"Playstation Portable Game":
                            picItem.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(alPSPGame[e.Node.Name].strImageFilename)));
                            lblTitle.Text = alPSPGame[e.Node.Name].strTitle;
                            lblID.Text = alPSPGame[e.Node.Name].strID;
                            lblSize.Text = alPSPGame[e.Node.Name].strSize;

                            lblID.Visible = true;
                            lID.Visible = true;
                            lblTitle.Visible = true;
                            lTitle.Visible = true;
                            lblSize.Visible = true;
                            lSize.Visible = true;

                            break;

                        case @"Playstation Portable Save Game":
                            picItem.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(alPSPSavegame[e.Node.Name].strImageFilename)));
                            lblTitle.Text = alPSPSavegame[e.Node.Name].strTitle;
                            lblID.Text = alPSPSavegame[e.Node.Name].strID;
                            lblSize.Text = alPSPSavegame[e.Node.Name].strSize;

                            lblID.Visible = true;
                            lID.Visible = true;
                            lblTitle.Visible = true;
                            lTitle.Visible = true;
                            lblSize.Visible = true;
                            lSize.Visible = true;

                            break;

                        case @"Playstation Mini":
                            picItem.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(alPSMini[e.Node.Name].strImageFilename)));
                            lblTitle.Text = alPSMini[e.Node.Name].strTitle;
                            lblID.Text = alPSMini[e.Node.Name].strID;
                            lblSize.Text = alPSMini[e.Node.Name].strSize;

                            lblID.Visible = true;
                            lID.Visible = true;
                            lblTitle.Visible = true;
                            lTitle.Visible = true;
                            lblSize.Visible = true;
                            lSize.Visible = true;

                            break;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Clears the same detail fields as a new selection does, then collapses every node.
        /// tnLastSelectedNode is left unchanged.
        /// </summary>
        private void btnCollapse_Click(object sender, EventArgs e)
        {
            if (picItem.Image != null) picItem.Image.Dispose();
            picItem.Image = null;
            lblTitle.Text = String.Empty;
            lblID.Text = string.Empty;
            lblID.Visible = false;
            lID.Visible = false;
            lblTitle.Visible = false;
            lTitle.Visible = false;
            lblSize.Visible = false;
            lSize.Visible = false;

            tvContentTree.CollapseAll();
        }

        /// <summary>
        /// Deletes an item's folder after confirmation and then removes its leaf. Top-level nodes,
        /// nodes with children and leaves under UNK are excluded.
        /// </summary>
        private void deleteItemFromHarddiskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tnLastSelectedNode.Level > 0 && tnLastSelectedNode.Nodes.Count == 0)
            {
                // Apps, games and PSM items lose the folder two levels above the .sfo, the same
                // folder fnGetSize measures. Save games, in the else branch, lose only the folder
                // that holds the .sfo.
                if (tnLastSelectedNode.Parent.Text != @"Playstation Portable Save Game" && tnLastSelectedNode.Parent.Text != @"Unknown")
                {
                    // The prompt defaults to No (Button2). The shown text and the path come from
                    // SelectedNode, which AfterSelect also copies into tnLastSelectedNode.
                    DialogResult result = MessageBox.Show(null, "Are you sure you wish to delete \"" + tvContentTree.SelectedNode.Text + "\" ?", "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                    if (result == DialogResult.Yes)
                    {
                        string strSFOLocation = tvContentTree.SelectedNode.Name;
                        DirectoryInfo diAppFolder = Directory.GetParent(strSFOLocation);
                        DirectoryInfo diItemFolder = Directory.GetParent(diAppFolder.FullName);

                        try
                        {
                            // The node is removed only after DeleteDirectory returns without an
                            // exception.
                            DeleteDirectory(diItemFolder.FullName);
                            tnLastSelectedNode.Remove();
                            tvContentTree.Refresh();
                        }
                        catch (IOException)
                        {
                            // An IOException can arrive after the folder is already gone. Whether
                            // the folder still exists decides between reporting a failure and
                            // dropping the node.
                            if (Directory.Exists(diItemFolder.FullName))
                            {
                                MessageBox.Show(null, "Could not delete All items in directory.\nTry restarting computer then deleting again.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                tnLastSelectedNode.Remove();
                                tvContentTree.Refresh();
                            }
                        }
                    }
                }
                else
                {
                    if (tnLastSelectedNode.Parent.Text != @"Unknown")
                    {
                        DialogResult result = MessageBox.Show(null, "Are you sure you wish to delete \"" + tvContentTree.SelectedNode.Text + "\" ?", "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                        if (result == DialogResult.Yes)
                        {
                            string strSFOLocation = tvContentTree.SelectedNode.Name;
                            // Only the folder that holds the .sfo is deleted here, one level up.
                            DirectoryInfo diItemFolder = Directory.GetParent(strSFOLocation);

                            try
                            {
                                DeleteDirectory(diItemFolder.FullName);
                                tnLastSelectedNode.Remove();
                                tvContentTree.Refresh();
                            }
                            catch (IOException)
                            {
                                if (Directory.Exists(diItemFolder.FullName))
                                {
                                    MessageBox.Show(null, "Could not delete All items in directory.\nTry restarting computer then deleting again.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    tnLastSelectedNode.Remove();
                                    tvContentTree.Refresh();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a folder depth first: its files, then its subfolders, then the now-empty folder
        /// with a non-recursive Delete. Attributes are reset to Normal before each delete so
        /// read-only files can be removed.
        /// </summary>
        public static void DeleteDirectory(string target_dir)
        {
            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                try
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                catch (IOException)
                {
                    // Retries once after Thread.Sleep(0), which only yields the rest of the time
                    // slice. A second IOException leaves this method and reaches the caller's
                    // catch.
                    Thread.Sleep(0);
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
            }

            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
        }


        /// <summary>
        /// Cancels the menu unless tnLastSelectedNode is a leaf below the top level and not under
        /// UNK. The check uses the last selected node, not the node under the cursor.
        /// </summary>
        private void mnuTreeView_Opening(object sender, CancelEventArgs e)
        {
            if (tnLastSelectedNode.Level > 0 && tnLastSelectedNode.Nodes.Count == 0 && tnLastSelectedNode.Parent.Text != @"Unknown")
            {
                return;
            }

            e.Cancel = true;
        }
    }
}
