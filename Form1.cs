using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace PSVeeterPrototype
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Vita directory to search
        /// </summary>
        private string strVitaDirectory;

        /// <summary>
        /// List of found SFO files
        /// </summary>
        private ArrayList alSFOList;
        
        private struct PSVitaApp
        {
            public string strSFOFilename;
            public string strTitle;
            public string strImageFilename;
        };
        private struct PSPSPGame
        {
            public string strSFOFilename;
            public string strTitle;
            public string strImageFilename;
        };
        private struct PSPSavegame
        {
            public string strSFOFilename;
            public string strTitle;
            public string strImageFilename;
        };
        private struct PSMini
        {
            public string strSFOFilename;
            public string strTitle;
            public string strImageFilename;
        };
        /// <summary>
        /// Dictionary of PSVs (object -> filename)
        /// </summary>
        private System.Collections.Generic.SortedDictionary<string, PSVitaApp> alPSVita;

        /// <summary>
        /// Dictionary of PSP games (object -> filename)
        /// </summary>
        private System.Collections.Generic.SortedDictionary<string, PSPSPGame> alPSPGame;

        /// <summary>
        /// Dictionary of PSP savegames (object -> filename)
        /// </summary>
        private System.Collections.Generic.SortedDictionary<string, PSPSavegame> alPSPSavegame;

        /// <summary>
        /// Dictionary of Playstation Minis (object -> filename)
        /// </summary>
        private System.Collections.Generic.SortedDictionary<string, PSMini> alPSMini;
        
        // Content type constants
        private const int intPSV = 1;
        private const int intPSPG = 2;
        private const int intPSPS = 3;
        private const int intPSM = 4;
        
        /// <summary>
        /// Get the Vita directory
        /// </summary>
        /// <returns></returns>
        private string fnGetVitaDirectory()
        {
            // Fixed scan root. The trailing backslash is harmless to Directory.GetFiles.
            return @"E:\Game\PSVita\";
        }
        
        /// <summary>
        /// Searches the Vita directory for all PSVs/PSPGs/PSPSGs
        /// </summary>
        private void fnLoadSFOs()
        {
            // Recurses through every subfolder. This throws if the directory is missing or a
            // folder cannot be read, and that happens inside the constructor.
            string[] files = Directory.GetFiles(strVitaDirectory, "*.sfo", SearchOption.AllDirectories); 
            
            foreach (string file in files)
            {
                alSFOList.Add(file);
            }
        }
        
        /// <summary>
        /// Setup the treeview
        /// </summary>
        private void fnSetupTreeView()
        {
            // Node keys are used by fnAddContent to find the parents. The image indexes 1 to 3
            // point at the designer images PSV, PSP and PSN.
            tvContentTree.Nodes.Add("PSV", "Playstation Vita", 1, 1); // Add a node called PS VIta
            tvContentTree.Nodes.Add("PSP", "Playstation Portable", 2, 2); // Add a node called PSP
            tvContentTree.Nodes["PSP"].Nodes.Add("PSPG", "Playstation Portable Game", 2, 2); // Add a node called PSP Game
            tvContentTree.Nodes["PSP"].Nodes.Add("PSPS", "Playstation Portable Save Game", 2, 2); //Add a node called PSP Save
            tvContentTree.Nodes.Add("PSM", "Playstation Mini", 3, 3); // Add a node Called Playstation Mini
            tvContentTree.Nodes.Add("UNK", "Unknown"); // Add a node called Unknown/Don' know.
        }
        
        /// <summary>
        /// Returns content type of SFO
        /// </summary>
        /// <param name="strSFO"></param>
        /// <returns></returns>
        private int fnCheckContentType(string strSFO)
        {
            int intReturn = 0;

            // Var for storing file contents
            string strContents = string.Empty;

            // Load the SFO
            using (FileStream fs = File.Open(strSFO, FileMode.Open, FileAccess.Read))
            {
                // The type is a single byte at offset 0x54. A file of 0x54 bytes or fewer gives
                // ReadByte -1, which formats as "FFFFFFFF" and falls to the default case.
                fs.Seek(0x54, SeekOrigin.Begin); // Get the Byte at 0x54
                // "X" formats the byte without padding and in upper case, so the case labels must
                // be written the same way, for example 0x3B as "3B" and 0x05 as "5".
                strContents = fs.ReadByte().ToString("X"); // Read it
            }

            switch (strContents)
            {
                case "21":
                    intReturn = intPSV;
                    break;
                case "26":
                    intReturn = intPSPG;
                    break;
                case "3B":
                    intReturn = intPSPS;
                    break;
                case "24":
                    intReturn = intPSM;
                    break;
                // -1 sends the entry to the Unknown node.
                default:
                    intReturn = -1;
                    break;
            }
            return intReturn;
        }
        
        /// <summary>
        /// Adds content to treeview, and adds it to preset entry
        /// </summary>
        private void fnAddContent()
        {
            PSVitaApp psvita;
            PSPSPGame pspspgame;
            PSPSavegame pspspsavegame;
            PSMini psmini;

            foreach (string sfo in alSFOList)
            {
                switch (fnCheckContentType(sfo))
                {
                    case intPSV:
                        psvita = new PSVitaApp();
                        psvita.strTitle = fnGetName(sfo, intPSV);
                        psvita.strSFOFilename = sfo;
                        psvita.strImageFilename = fnGetImage(sfo);

                        // The full SFO path is the key in the dictionary, the node name and the
                        // AfterSelect lookup. SortedDictionary.Add throws on a duplicate key, but
                        // the paths from GetFiles are distinct.
                        alPSVita.Add(sfo, psvita);
                        // Images are appended after the four designer images at indexes 0 to 3, so
                        // Count - 1 is the index of the icon just added. Image.FromFile throws if
                        // icon0.png is missing next to the SFO, and that aborts the constructor.
                        ilItem.Images.Add(System.Drawing.Image.FromFile(fnGetImage(sfo)));
                        tvContentTree.Nodes["PSV"].Nodes.Add(sfo, psvita.strTitle, ilItem.Images.Count - 1, ilItem.Images.Count - 1); // Add the PSVita Title to the UI
                        break;
                    case intPSPG:
                        pspspgame = new PSPSPGame();
                        pspspgame.strTitle = fnGetName(sfo, intPSPG);
                        pspspgame.strSFOFilename = sfo;
                        pspspgame.strImageFilename = fnGetImage(sfo);
                        
                        alPSPGame.Add(sfo, pspspgame);
                        ilItem.Images.Add(System.Drawing.Image.FromFile(fnGetImage(sfo)));
                        tvContentTree.Nodes["PSP"].Nodes["PSPG"].Nodes.Add(sfo, fnGetName(sfo, intPSPG), ilItem.Images.Count - 1, ilItem.Images.Count - 1); // Add the PSP Game Title to the UI
                        break;
                    case intPSPS:
                        pspspsavegame = new PSPSavegame();
                        pspspsavegame.strTitle = fnGetName(sfo, intPSPS);
                        pspspsavegame.strSFOFilename = sfo;
                        pspspsavegame.strImageFilename = fnGetImage(sfo);

                        alPSPSavegame.Add(sfo, pspspsavegame);
                        ilItem.Images.Add(System.Drawing.Image.FromFile(fnGetImage(sfo)));
                        tvContentTree.Nodes["PSP"].Nodes["PSPS"].Nodes.Add(sfo, fnGetName(sfo, intPSPS), ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;
                    case intPSM:
                        psmini = new PSMini();
                        // Minis are stored under intPSPG's title offset, while the tree label below
                        // uses intPSM's, so the two titles can differ.
                        psmini.strTitle = fnGetName(sfo, intPSPG);
                        psmini.strSFOFilename = sfo;
                        psmini.strImageFilename = fnGetImage(sfo);

                        alPSMini.Add(sfo, psmini);
                        ilItem.Images.Add(System.Drawing.Image.FromFile(fnGetImage(sfo)));
                        tvContentTree.Nodes["PSM"].Nodes.Add(sfo, fnGetName(sfo, intPSM), ilItem.Images.Count - 1, ilItem.Images.Count - 1);
                        break;
                    case -1:
                        tvContentTree.Nodes["UNK"].Nodes.Add(sfo);
                        break;
                }
                
            }
        }
        
        /// <summary>
        /// Converts a hex string to ascii
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        string HexString2Ascii(string hexString)
        {
            StringBuilder sb = new StringBuilder();

            // Reads hex in two-character steps. An odd trailing character is ignored.
            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                sb.Append(Convert.ToString(Convert.ToChar(int.Parse(hexString.Substring(i, 2),
                          NumberStyles.HexNumber))));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets title of SFO
        /// </summary>
        /// <param name="strFilename"></param>
        /// <param name="intMode"></param>
        /// <returns></returns>
        private string fnGetName(string strFilename, int intMode)
        {
            string strTitle = "";
            int intBegin = 0;

            switch (intMode)
            {
                case intPSV:
                    // Start thresholds for the title scan, counted in hex characters of the dumped
                    // file. The scan only reads characters after this index.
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

            FileStream objFileStream = new FileStream(strFilename, FileMode.Open, FileAccess.Read);

            // ReadFully starts with a 4-byte buffer and doubles it as needed (4, 8, 16...), then
            // trims it to the bytes actually read, so the whole file comes back. The stream is
            // closed as soon as the bytes are in.
            byte[] arrSFO = ReadFully(objFileStream, 4);
            objFileStream.Close();

            // Every byte becomes two hex characters, so offsets in this string count nibbles, not
            // bytes. FF bytes become 00 before the conversion, so the "F" of one byte next to the
            // "F" of the next is left alone; the E284A2 replacement works on the text.
            string strHex = HexStr(Array.ConvertAll(arrSFO, b => b == 0xFF ? (byte)0 : b)).Replace("E284A2", "000000");

            ArrayList alChars = new ArrayList();

            int intDigitsHeld = 0;
            string strFirstDigit = "";

            for (int i = 0; i < strHex.Length; i++)
            {
                // Nibbles are paired from the first character past intBegin. If that index is odd,
                // the pairs straddle byte boundaries.
                if (i > intBegin)
                {
                    if (intDigitsHeld == 0)
                    {
                        strFirstDigit = strHex[i].ToString();
                        intDigitsHeld = 1;
                    }
                    else
                    {
                        // A pair of "0f" or "af" ends the scan by pushing i past the end. A file
                        // that has neither gives a title running to the end of the file.
                        if (strFirstDigit.ToLower() + strHex[i].ToString().ToLower() == "0f" || strFirstDigit.ToLower() + strHex[i].ToString().ToLower() == "af")
                        {
                            i = strHex.Length;
                        }
                        else
                        {
                            // A "c2" pair is dropped and the next pair starts fresh.
                            if (strFirstDigit.ToLower() + strHex[i].ToString().ToLower() != "c2") // THERE ARE MULTIPLE TITLES IN HERE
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

            foreach (string strItem in alChars)
            {
                // "00" pairs, including those made from "FF" and "E284A2" above, are left out of
                // the title. Each remaining pair becomes one char from 0x00 to 0xFF, so multi-byte
                // UTF-8 characters come out as separate Latin-1 chars.
                if (strItem != "00")
                {
                    strTitle += (char)Convert.ToUInt32(strItem.Substring(0, 2), 16);
                }
            }

            return strTitle;
        }
        
        /// <summary>
        /// Gets an Image (ICO0)
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        private string fnGetImage(string strFilename)
        {
            string[] strParam = strFilename.Split('\\'); // Split to the filename.
            // The last path segment is the file name.
            string sf = strParam[strParam.Length - 1]; // Put the file name to a var (param.sfo)

            // Replace swaps every occurrence of the file name in the full path, including any
            // directory segment that contains the same text.
            return strFilename.Replace(sf, "icon0.png"); // Replace it to get png (icon0.png)
        }
        
        /// <summary>
        /// Reads a filestream fully
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="initialLength"></param>
        /// <returns></returns>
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
                    // The byte taken to probe for end of stream is kept in the doubled buffer so
                    // that nothing is lost.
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

        public static String HexStr(Byte[] p)
        {
            // Two padding characters go in front of the two per byte. Remove(0, 4) then drops the
            // padding and the first byte, so the result starts at the file's second byte and the
            // title offsets are counted from there.
            var c = new char[(p.Length * 2 + 2)];
            Byte b;

            c[0] = '0'; c[1] = '0'; // Prepend hex string with 0 to make string readable. The first string is sometimes truncated (not wanted).

            // Loop through
            for (int i = 0, j = 2; i < p.Length; ++i, ++j)
            {
                b = ((Byte)(p[i] >> 4));
                // Values 0 to 9 map to '0' to '9' (0x30 + b) and 10 to 15 map to 'A' to 'F' (0x37
                // + b), giving upper-case hex.
                c[j] = (char)(b > 9 ? b + 0x37 : b + 0x30);
                b = ((byte)(p[i] & 0xF));

                c[++j] = (char)(b > 9 ? b + 0x37 : b + 0x30); // Append more char data to array
            }
            return (new string(c)).Remove(0, 4); // Remove the 0 we added before. There needs to be one.
        }
        
        public Form1()
        {
            InitializeComponent();
            
            // Set the Vita Directory
            strVitaDirectory = fnGetVitaDirectory();
            
            // Setup dynamic array for storing PSVs
            alSFOList = new ArrayList();
            alPSVita = new System.Collections.Generic.SortedDictionary<string, PSVitaApp>();
            alPSPGame = new System.Collections.Generic.SortedDictionary<string, PSPSPGame>();
            alPSPSavegame = new System.Collections.Generic.SortedDictionary<string, PSPSavegame>();
            alPSMini = new System.Collections.Generic.SortedDictionary<string, PSMini>();

            // Set the image list location
            tvContentTree.ImageList = ilItem;

            // Add the types to the treeview
            fnSetupTreeView();
            
            // Load all the SFOs in the Vita directory
            fnLoadSFOs();

            // Try add the content from the SFOs to the treeview
            fnAddContent();

            // Sort the treeview
            tvContentTree.Sort();

            // Expand all the treeview nodes
            tvContentTree.ExpandAll();

            
        }
        
        // Do actions when selected treeview item
        private void tvContentTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Release the previous image and set the image picture box to nothing
            if (picItem.Image != null) picItem.Image.Dispose();
            picItem.Image = null;

            // Make sure the selected item in the tree has no children (Unknown)
            if (e.Node.Nodes.Count == 0 && e.Node.Parent != null)
            {
                /**
                 * Not an actual row, but I want to contain selecting the parent node, to get the exact entry selected, and the image
                 * I don't need it used anywhere else, so it'll be specifically set in this function.
                 */
                string strType = e.Node.Parent.Text; 
                // The match is made on the parent node's display text, so these labels must stay
                // identical to the ones set in fnSetupTreeView. Children of Unknown match no case
                // and show no image.
                switch(strType)
                {
                        // Depending on the type, dynamically get the image and set it.
                    case "Playstation Vita":
                        picItem.Image = System.Drawing.Image.FromFile(alPSVita[e.Node.Name].strImageFilename);
                        break;
                    case "Playstation Portable Game":
                        picItem.Image = System.Drawing.Image.FromFile(alPSPGame[e.Node.Name].strImageFilename);
                        break;
                    case "Playstation Portable Save Game":
                        picItem.Image = System.Drawing.Image.FromFile(alPSPSavegame[e.Node.Name].strImageFilename);
                        break;
                    case "Playstation Mini":
                        picItem.Image = System.Drawing.Image.FromFile(alPSMini[e.Node.Name].strImageFilename);
                        break;
                }
            }
        }
    }
}
