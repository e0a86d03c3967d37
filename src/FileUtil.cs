/// <summary>
/// Groups the game's disk access: directory and file checks, loading and saving voxel maps in the
/// tagged .brd binary format, loading PNG or JPEG textures, reading and writing the Settings.xml
/// graphics settings, and a separator-delimited profile file of five encoded strings. The dialog
/// methods only pick a path and then hand it to LoadMap or SaveMap. LoadMap relies on MapDataParser
/// to decode what SaveMap writes, so the tag bytes, table sizes and voxel loop order in the two
/// must stay in step. SaveSettings and LoadSettings likewise share their element and attribute
/// names.
/// </summary>
public static class FileUtil
{

    #region Folders

    //  Directory and File IO
    public static bool DirectoryExists(string path)
    {
        return System.IO.Directory.Exists(path);
    }
    public static bool FileExists(string filename)
    {
        return System.IO.File.Exists(filename);
    }
    /// <summary>
    /// Appends to the given list without clearing it, so repeated calls accumulate paths. Only the
    /// top level is searched for files ending in .brd.
    /// </summary>
    public static void ListMapFiles(string directory, ref System.Collections.Generic.List<string> fileList)
    {
        string[] files = System.IO.Directory.GetFiles(directory, "*.brd", System.IO.SearchOption.TopDirectoryOnly);
        for (int i = 0; i < files.Length; i++)
            {
            fileList.Add(files[i]);
        }
        files = null;
    }
    /// <summary>
    /// Returns the last four characters lowercased. "Level.BRD" gives ".brd", while "a.jpeg" gives
    /// "jpeg" with no dot and so matches none of the checks below. The name must be at least four
    /// characters long, or Substring throws.
    /// </summary>
    public static string GetFileExtension(string filename)
    {
        string ext = filename.Substring(filename.Length - 4, 4);
        return ext.ToLower();
    }
    #endregion


    #region Map Files

    //  Dialog File Management

    public static void OpenMapDialog(AlmeDor.Entity entity)
    {

        System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
        // Each filter is a description|pattern pair separated by "|".
        openFile.Filter = "AlmeDor Data Files (*.brd)|*.brd*|XML Files (*.xml)|*.xml*";

        // Starts in the Maps folder under the game directory.
        openFile.InitialDirectory = BlockadeGame.CurrentDirectory + "\\Maps\\";

        openFile.ShowDialog();
        // The ShowDialog result is not checked. A cancelled dialog leaves FileName empty, which
        // this check treats as "do nothing".
        if (openFile.FileName != "")
            {
            LoadMap(openFile.FileName, entity);
        }
        openFile.Dispose();
        openFile = null;
    }

    public static void SaveMapDialog(AlmeDor.Entity entity)
    {

        System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
        // OverwritePrompt asks before replacing an existing file. AddExtension appends the
        // selected filter's extension when the user types none.
        saveFile.OverwritePrompt = true;
        saveFile.AddExtension = true;

        saveFile.InitialDirectory = BlockadeGame.CurrentDirectory + "\\Maps\\";
        saveFile.Filter = "AlmeDor Data Files (*.brd)|*.brd*|XML Files (*.xml)|*.xml*";
        saveFile.ShowDialog();
        if (saveFile.FileName != "")
            {
            SaveMap(saveFile.FileName, entity);
        }
        saveFile.Dispose();
        saveFile = null;
    }

    /// <summary>
    /// Either a .brd or an .xml path is accepted, but the .brd file is always the one read.
    /// Example: "Maps\a.xml" opens "Maps\a.brd". Any extension other than .xml is treated as
    /// already naming the .brd file.
    /// </summary>
    public static void LoadMap(string filename, AlmeDor.Entity entity)
    {
        //  Loads the BRD file that belongs to the given BRD or XML name
        string filenameXML;
        string filenameBRD;

        //  Handle file extension stuff
        if (GetFileExtension(filename) == ".xml")
            {
            filenameXML = filename;
            filenameBRD = filename.Substring(0, filename.Length - 4); //  Removes .xml
            filenameBRD += ".brd";   //  Adds .brd
        }
        else
            {
            filenameXML = (filename.Substring(0, filename.Length - 4)); //  Removes .brd
            filenameXML += ".xml"; //  Adds .xml
            filenameBRD = filename;
        }

       

        // This one bound caps the read buffer and is also handed to the parser's reset.
        const int virtualFileSize = 9999999;

        System.IO.FileStream fs = new System.IO.FileStream(filenameBRD, System.IO.FileMode.Open);
        // The file length is clamped first to the int range and then to 9999999 bytes, so larger
        // files are read only up to that size.
        byte[] filecontents = new byte[System.Math.Min((int)System.Math.Min(2147483647, fs.Length), virtualFileSize)];
        fs.Read(filecontents, 0, filecontents.Length);

        // ResetState clears the parser's flags before parsing, so the checks below describe only
        // this file.
        MapDataParser.ResetState(virtualFileSize);
        MapDataParser.ParseMapData(filecontents, entity);


        bool failedLoad = false;

        // The body runs exactly once, because failedLoad is set at its end. Checks are reported in
        // priority order: a bad header hides the version and size checks. After the loop, loading
        // continues to the atlas and mesh building.
        do
        {


            // ERROR CHECK FILE
            if (MapDataParser.InvalidHeader)
            {
                System.Windows.Forms.MessageBox.Show("Load Failed.\nThis file was either corrupt or not a valid format.");
            }
            else
                {
                // FAIL CHECKS.
                if (MapDataParser.VersionTooNew)
                    {
                    // VersionString comes from the parser's reading of the file's version bytes.
                    System.Windows.Forms.MessageBox.Show("Load Failed.\nThis file was compiled using a newer version of Liquid Cubed (Version " + MapDataParser.VersionString + ").");
                }
                else if (MapDataParser.MissingVoxelHeader)
                    {
                    System.Windows.Forms.MessageBox.Show("Load Failed.\nThe course size was not set.");
                }
            }
            failedLoad = true;
        }
        while (!failedLoad);

        // The stream stays open through parsing and the checks and is closed only here.
        fs.Close();
        fs.Dispose();
        fs = null;

        // The atlas is rebuilt before the meshes, which are then built for every chunk.
        TextureGenerator.BuildSolidAtlas(entity);

        // Every chunk index from 0 to the Chunks count minus 1 is visited on each axis, so
        // Data.Chunk must be at least that size on each axis.
        for (int X = 0; X < entity.Chunks_X; X++)
            {
            for (int Y = 0; Y < entity.Chunks_Y; Y++)
                {
                for (int Z = 0; Z < entity.Chunks_Z; Z++)
                    {
                    entity.Data.Chunk[X, Y, Z].BuildFullMesh_Entity();
                }
            }
        }
    }

    /// <summary>
    /// Unlike LoadMap, a name with neither extension gets both appended. Example: "level" writes
    /// "level.brd" and its XML name becomes "level.xml", while "level.txt" becomes "level.txt.brd".
    /// </summary>
    public static void SaveMap(string filename, AlmeDor.Entity entity)
    {
        //  Save level
        string filenameXML;
        string filenameBRD;

        //  Handle file extension stuff
        if (GetFileExtension(filename) == ".xml")
            {
            filenameXML = filename;
            filenameBRD = filename.Substring(0, filename.Length - 4); //  Removes .xml
            filenameBRD += ".brd";   
        }
        else 
            {
            if (GetFileExtension(filename) == ".brd")
                {
                filenameXML = filename.Substring(0, filename.Length - 4);
                filenameXML += ".xml";
                filenameBRD = filename;
                }
            else
                {
                filenameXML = filename + ".xml";
                filenameBRD = filename + ".brd";
            }
        }


        //  Create a filestream and write the file out
        System.IO.FileStream fs = new System.IO.FileStream(filenameBRD, System.IO.FileMode.Create);

        //  BRD VER
        fs.WriteByte((byte)1);
        // The four version bytes follow tag 1. Each tag byte marks the start of a section that
        // MapDataParser reads back.
        fs.WriteByte(BlockadeGame.VersionMajor);
        fs.WriteByte(BlockadeGame.VersionMinor);
        fs.WriteByte(BlockadeGame.VersionBuild);
        fs.WriteByte(BlockadeGame.VersionRevision);


        //  CHUNK SIZE
        fs.WriteByte((byte)2);
        // Chunk size and the chunk counts are single bytes, so each is limited to 0–255.
        fs.WriteByte(entity.ChunkSize);

        //  XYZ CHUNKS COUNT
        fs.WriteByte((byte)3);
        fs.WriteByte(entity.Chunks_X);
        fs.WriteByte(entity.Chunks_Y);
        fs.WriteByte(entity.Chunks_Z);

        //  Data Discriptors  //
        byte byte0, byte1, byte2, byte3;


        // Tag 4 starts the descriptor table: 256 solid, 16 liquid and 16 gas IDs of 4 bytes each,
        // 1152 bytes in all. Together with the earlier sections and the tag-5 byte, 1165 bytes
        // come before the voxels.
        fs.WriteByte((byte)4);
        byte0 = 0;
        byte1 = 0;
        byte2 = 0;
        byte3 = 0;


        
         //  SOLID
        for (int slot = 0; slot < 256; slot++)
            {
            // UnpackInt splits each ID into the four ref bytes, which are written in byte0 to
            // byte3 order.
            MapDataParser.UnpackInt(entity.Data.SolidData[slot].ID, ref byte0, ref byte1, ref byte2, ref byte3);
            
            fs.WriteByte(byte0);
            fs.WriteByte(byte1);
            fs.WriteByte(byte2);
            fs.WriteByte(byte3);
        }

        //   LIQUID
        for (int slot = 0; slot < 16; slot++)
            {
            // There are exactly 16 liquid slots, and their order defines the slot numbering on
            // load.
            MapDataParser.UnpackInt(entity.Data.LiquidData[slot].ID, ref byte0, ref byte1, ref byte2, ref byte3);
            
            
            fs.WriteByte(byte0);
            fs.WriteByte(byte1);
            fs.WriteByte(byte2);
            fs.WriteByte(byte3);
        }

        // GAS
        for (int slot = 0; slot < 16; slot++)
            {
            // Gas IDs follow the same 16-slot, 4-byte layout.
            MapDataParser.UnpackInt(entity.Data.GasData[slot].ID, ref byte0, ref byte1, ref byte2, ref byte3);
            
            
            fs.WriteByte(byte0);
            fs.WriteByte(byte1);
            fs.WriteByte(byte2);
            fs.WriteByte(byte3);
        }
        


        // COMPILE THE LEVEL FILE
        fs.WriteByte((byte)5);

        // Each voxel takes four bytes, with X as the outermost loop and Z as the innermost, so the
        // reader must use the same order. Example: 32×32×32 voxels give 131072 bytes.
        for (int X = 0; X < entity.Voxels_X; X++)
            {
            for (int Y = 0; Y < entity.Voxels_Y; Y++)
                {
                for (int Z = 0; Z < entity.Voxels_Z; Z++)
                    {
                    // The byte order within each voxel is solid type, solid auxiliary,
                    // liquid-or-gas type, liquid value.
                    fs.WriteByte(entity.SolidType[X, Y, Z]);
                    fs.WriteByte(entity.SolidAuxiliary[X, Y, Z]);
                    fs.WriteByte(entity.LiquidType_GasType[X, Y, Z]);
                    fs.WriteByte(entity.LiquidValue[X, Y, Z]);
                }
            }
        }
        // Close flushes the written bytes to the file.
        fs.Close();
        fs.Dispose();
        fs = null;
    }


    #endregion

    #region Images and Textures

    /// <summary>
    /// Returns null for anything that is not .png or .jpg, so callers must handle a null texture.
    /// The ".jpeg" spelling is rejected because of the four-character extension check.
    /// </summary>
    public static Microsoft.Xna.Framework.Graphics.Texture2D LoadTexture(Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice, string filename)
    {
        Microsoft.Xna.Framework.Graphics.Texture2D returnTexture = null;

        string extension = GetFileExtension(filename);
        if ((extension == ".png" || extension == ".jpg"))
            {
            System.IO.FileStream stream = System.IO.File.OpenRead(filename);
            // FromFile reads the image data from the open stream, which is closed right after.
            returnTexture = Microsoft.Xna.Framework.Graphics.Texture2D.FromFile(graphicsDevice, stream);
            stream.Close();
            stream.Dispose();
            stream = null;
        }
        return returnTexture;
    }

    #endregion


    #region Settings File

    /// <summary>
    /// Writes an indented Settings.xml in the game directory. A null encoding makes XmlTextWriter
    /// write UTF-8. The element names here must match those that LoadSettings compares against.
    /// </summary>
    public static void SaveSettings()
    {
        //  Write file
        System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(BlockadeGame.CurrentDirectory + "\\Settings.xml", null);
        writer.Indentation = 4;
        writer.Formatting = System.Xml.Formatting.Indented;
        writer.WriteStartDocument();

        writer.WriteStartElement("Settings");


        // The screen size is taken from the device's back buffer, and LoadSettings passes it to
        // SetResolution.
        writer.WriteStartElement("Resolution_Screen");
        writer.WriteAttributeString("Width", BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferWidth.ToString());
        writer.WriteAttributeString("Height", BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferHeight.ToString());
        writer.WriteEndElement();

        // Stores GeometryBuilder's reference size, which LoadSettings passes back to
        // CreateTargets.
        writer.WriteStartElement("Resolution_3D");
        writer.WriteAttributeString("Width", GeometryBuilder.ReferenceWidth.ToString());
        writer.WriteAttributeString("Height", GeometryBuilder.ReferenceHeight.ToString());
        writer.WriteEndElement();

        // Stores GeometryBuilder's BackBuffer values, which LoadSettings feeds to
        // CreateBlurTargets.
        writer.WriteStartElement("Resolution_GUI");
        writer.WriteAttributeString("Width", GeometryBuilder.BackBufferWidth.ToString());
        writer.WriteAttributeString("Height", GeometryBuilder.BackBufferHeight.ToString());
        writer.WriteEndElement();

        // bool.ToString writes "True" or "False", which Convert.ToBoolean parses on load.
        writer.WriteElementString("FullScreen", BlockadeGame.Graphics.IsFullScreen.ToString());
        writer.WriteElementString("VSync", BlockadeGame.Graphics.SynchronizeWithVerticalRetrace.ToString());

        

        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// When the file is missing, nothing changes and the current settings stay in effect.
    /// </summary>
    public static void LoadSettings()
    {
        //  Check if settings file exists
        if (System.IO.File.Exists(BlockadeGame.CurrentDirectory + "\\Settings.xml"))
            {
            //  New XML file
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(BlockadeGame.CurrentDirectory + "\\Settings.xml");

            System.Xml.XmlNodeList settingsNodes = xmlDoc.SelectNodes("Settings");
            // Only the first Settings element is read, and child nodes with unknown names are
            // ignored. Each resolution element must carry integer Width and Height attributes.
            foreach (System.Xml.XmlNode node in settingsNodes[0].ChildNodes)
                {
                if (node.Name == "Resolution_Screen")
                    {
                    int newWidth = System.Convert.ToInt32(node.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(node.Attributes.GetNamedItem("Height").InnerText);
                    // Values are applied one at a time as their nodes are read, so render targets
                    // are created in document order.
                    BlockadeGame.SetResolution(newWidth, newHeight);
                }



                if (node.Name == "Resolution_3D")
                    {
                    int newWidth = System.Convert.ToInt32(node.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(node.Attributes.GetNamedItem("Height").InnerText);
                    GeometryBuilder.CreateTargets(newWidth, newHeight);
                }

                if (node.Name == "Resolution_GUI")
                    {
                    int newWidth = System.Convert.ToInt32(node.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(node.Attributes.GetNamedItem("Height").InnerText);
                    GeometryBuilder.CreateBlurTargets(newWidth, newHeight);
                }

                if (node.Name == "FullScreen")
                    {
                    BlockadeGame.Graphics.IsFullScreen = System.Convert.ToBoolean(node.InnerText);
                }

                if (node.Name == "VSync")
                    {
                    BlockadeGame.Graphics.SynchronizeWithVerticalRetrace = System.Convert.ToBoolean(node.InnerText);
                }
            }
            // One ApplyChanges call commits the resolution, fullscreen and vsync changes together.
            BlockadeGame.Graphics.ApplyChanges();
        }
    }

    #endregion


    #region Save and Load Files

    /// <summary>
    /// The first parameter is the output path. Any existing file is deleted first, and File.Delete
    /// does nothing if the path is missing.
    /// </summary>
    public static void WriteStringData(string pass, string name, string uPass, string sPass, string bio, string email)
    {
        System.IO.File.Delete(pass);
        System.IO.FileStream fs = new System.IO.FileStream(pass, System.IO.FileMode.Create);
        System.IO.File.SetAttributes(pass, System.IO.FileAttributes.ReadOnly);
        System.IO.File.SetAttributes(pass, System.IO.FileAttributes.Hidden);

        // The layout is a separator byte, then each field's encoded bytes followed by another
        // separator. This gives six separators for five fields, in the order name, uPass, sPass,
        // bio, email. Example: name "ab" with the rest empty gives 8 bytes.
        fs.WriteByte(243);

        for (int i = 0; i < name.Length; i++)
            {
            // EncodeChar maps each character to one byte, so a field's length in bytes equals its
            // character count.
            fs.WriteByte(EncodedText.EncodeChar(name[i]));
        }
        fs.WriteByte(243);

        for (int i = 0; i < uPass.Length; i++)
            {
            fs.WriteByte(EncodedText.EncodeChar(uPass[i]));
        }
        fs.WriteByte(243);

        for (int i = 0; i < sPass.Length; i++)
            {
            fs.WriteByte(EncodedText.EncodeChar(sPass[i]));
        }
        fs.WriteByte(243);

        for (int i = 0; i < bio.Length; i++)
            {
            fs.WriteByte(EncodedText.EncodeChar(bio[i]));
        }
        fs.WriteByte(243);

        for (int i = 0; i < email.Length; i++)
            {
            fs.WriteByte(EncodedText.EncodeChar(email[i]));
        }
        fs.WriteByte(243);

        fs.Close();
        fs.Dispose();
        fs = null;
    }

    /// <summary>
    /// The refs are filled in write order: n name, u uPass, s sPass, b bio, e email. When the file
    /// does not exist, they are left unchanged.
    /// </summary>
    public static void ReadStringData(string filename, ref string n, ref string u, ref string s, ref string b, ref string e)
    {
        if (!System.IO.File.Exists(filename))
            {
            return;
        }

        // All outputs are cleared first, so any field missing from the file comes back empty.
        n = "";
        u = "";
        s = "";
        b = "";
        e = "";

        System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);


        byte sepChar = 243;
        // The whole file is read into memory in one buffer.
        byte[] filecontents = new byte[fs.Length];
        fs.Read(filecontents, 0, filecontents.Length);
        bool keyUp = true;

        int i = 0;
        // A leading separator, which WriteStringData always writes, switches every field to
        // DecodeAlternate, and reading starts after it. A file without one is decoded with
        // DecodeChar from byte 0.
        if (filecontents[0] == sepChar)
            {
            keyUp = false;
            i = 1;
        }

        // Each field is read until the next separator, which is consumed so that the next field
        // starts just after it. The last field's loop consumes the trailing separator.
        do
            {
            if (filecontents[i] == sepChar)
                {
                i += 1;
                break;
            }
            n += (keyUp == true) ? EncodedText.DecodeChar(filecontents[i]).ToString() : EncodedText.DecodeAlternate(filecontents[i]).ToString();
            i += 1;
        }
        while (i < filecontents.Length);

        do
            {
            if (filecontents[i] == sepChar)
                {
                i += 1;
                break;
            }
            u += (keyUp == true) ? EncodedText.DecodeChar(filecontents[i]).ToString() : EncodedText.DecodeAlternate(filecontents[i]).ToString();
            i += 1;
        }
        while (i < filecontents.Length);

        do
            {
            if (filecontents[i] == sepChar)
                {
                i += 1;
                break;
            }
            s += (keyUp == true) ? EncodedText.DecodeChar(filecontents[i]).ToString() : EncodedText.DecodeAlternate(filecontents[i]).ToString();
            i += 1;
        }
        while (i < filecontents.Length);

        do
            {
            if (filecontents[i] == sepChar)
                {
                i += 1;
                break;
            }
            b += (keyUp == true) ? EncodedText.DecodeChar(filecontents[i]).ToString() : EncodedText.DecodeAlternate(filecontents[i]).ToString();
            i += 1;
        }
        while (i < filecontents.Length);

        do
            {
            if (filecontents[i] == sepChar)
                {
                i += 1;
                break;
            }
            e += (keyUp == true) ? EncodedText.DecodeChar(filecontents[i]).ToString() : EncodedText.DecodeAlternate(filecontents[i]).ToString();
            i += 1;
        }
        while (i < filecontents.Length);

        // The stream is closed only after all five fields have been read.
        fs.Close();
        fs.Dispose();
        fs = null;
    }

    #endregion    

}
