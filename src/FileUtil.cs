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
    public static void ListMapFiles(string directory, ref System.Collections.Generic.List<string> fileList)
    {
        string[] files = System.IO.Directory.GetFiles(directory, "*.brd", System.IO.SearchOption.TopDirectoryOnly);
        for (int i = 0; i < files.Length; i++)
            {
            fileList.Add(files[i]);
        }
        files = null;
    }
    public static string GetFileExtension(string filename)
    {
        string ext = filename.Substring(filename.Length - 4, 4);
        return ext.ToLower();
    }
    #endregion


    #region Map Files

    //  Dialog File Management

    public static void OpenMapDialog(AlmeDor.Entity myEntity)
    {

        System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
        openFile.Filter = "AlmeDor Data Files (*.brd)|*.brd*|XML Files (*.xml)|*.xml*";

        openFile.InitialDirectory = BlockadeGame.CurrentDirectory + "\\Maps\\";

        openFile.ShowDialog();
        if (openFile.FileName != "")
            {
            LoadMap(openFile.FileName, myEntity);
        }
        openFile.Dispose();
        openFile = null;
    }

    public static void SaveMapDialog(AlmeDor.Entity myEntity)
    {

        System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
        saveFile.OverwritePrompt = true;
        saveFile.AddExtension = true;

        saveFile.InitialDirectory = BlockadeGame.CurrentDirectory + "\\Maps\\";
        saveFile.Filter = "AlmeDor Data Files (*.brd)|*.brd*|XML Files (*.xml)|*.xml*";
        saveFile.ShowDialog();
        if (saveFile.FileName != "")
            {
            SaveMap(saveFile.FileName, myEntity);
        }
        saveFile.Dispose();
        saveFile = null;
    }

    public static void LoadMap(string filename, AlmeDor.Entity myEntity)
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

       

        const int virtualFileSize = 9999999;

        System.IO.FileStream fs = new System.IO.FileStream(filenameBRD, System.IO.FileMode.Open);
        byte[] filecontents = new byte[System.Math.Min((int)System.Math.Min(2147483647, fs.Length), virtualFileSize)];
        fs.Read(filecontents, 0, filecontents.Length);

        MapDataParser.ResetState(virtualFileSize);
        MapDataParser.ParseMapData(filecontents, myEntity);


        bool failedLoad = false;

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

        fs.Close();
        fs.Dispose();
        fs = null;

        TextureFactory2.BuildSolidAtlas(myEntity);

        for (int X = 0; X < myEntity.Chunks_X; X++)
            {
            for (int Y = 0; Y < myEntity.Chunks_Y; Y++)
                {
                for (int Z = 0; Z < myEntity.Chunks_Z; Z++)
                    {
                    myEntity.Data.Chunk[X, Y, Z].BuildFullMesh_Entity();
                }
            }
        }
    }

    public static void SaveMap(string filename, AlmeDor.Entity myEntity)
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
        fs.WriteByte(BlockadeGame.VersionMajor);
        fs.WriteByte(BlockadeGame.VersionMinor);
        fs.WriteByte(BlockadeGame.VersionBuild);
        fs.WriteByte(BlockadeGame.VersionRevision);


        //  CHUNK SIZE
        fs.WriteByte((byte)2);
        fs.WriteByte(myEntity.ChunkSize);

        //  XYZ CHUNKS COUNT
        fs.WriteByte((byte)3);
        fs.WriteByte(myEntity.Chunks_X);
        fs.WriteByte(myEntity.Chunks_Y);
        fs.WriteByte(myEntity.Chunks_Z);

        //  Data Discriptors  //
        byte tempR, tempG, tempB, tempA;


        fs.WriteByte((byte)4);
        tempR = 0;
        tempG = 0;
        tempB = 0;
        tempA = 0;


        
         //  SOLID
        for (int SID = 0; SID < 256; SID++)
            {
            MapDataParser.UnpackInt(myEntity.Data.SolidData[SID].ID, ref tempR, ref tempG, ref tempB, ref tempA);
            
            fs.WriteByte(tempR);
            fs.WriteByte(tempG);
            fs.WriteByte(tempB);
            fs.WriteByte(tempA);
        }

        //   LIQUID
        for (int SID = 0; SID < 16; SID++)
            {
            MapDataParser.UnpackInt(myEntity.Data.LiquidData[SID].ID, ref tempR, ref tempG, ref tempB, ref tempA);
            
            
            fs.WriteByte(tempR);
            fs.WriteByte(tempG);
            fs.WriteByte(tempB);
            fs.WriteByte(tempA);
        }

        // GAS
        for (int SID = 0; SID < 16; SID++)
            {
            MapDataParser.UnpackInt(myEntity.Data.GasData[SID].ID, ref tempR, ref tempG, ref tempB, ref tempA);
            
            
            fs.WriteByte(tempR);
            fs.WriteByte(tempG);
            fs.WriteByte(tempB);
            fs.WriteByte(tempA);
        }
        


        // COMPILE THE LEVEL FILE
        fs.WriteByte((byte)5);

        for (int X = 0; X < myEntity.Voxels_X; X++)
            {
            for (int Y = 0; Y < myEntity.Voxels_Y; Y++)
                {
                for (int Z = 0; Z < myEntity.Voxels_Z; Z++)
                    {
                    fs.WriteByte(myEntity.SolidType[X, Y, Z]);
                    fs.WriteByte(myEntity.SolidAuxilary[X, Y, Z]);
                    fs.WriteByte(myEntity.LiquidType_GasType[X, Y, Z]);
                    fs.WriteByte(myEntity.LiquidValue[X, Y, Z]);
                }
            }
        }
        fs.Close();
        fs.Dispose();
        fs = null;
    }


    #endregion

    #region Images and Textures

    public static Microsoft.Xna.Framework.Graphics.Texture2D LoadTexture(Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice, string filename)
    {
        Microsoft.Xna.Framework.Graphics.Texture2D returnTexture = null;

        string extenstion = GetFileExtension(filename);
        if ((extenstion == ".png" || extenstion == ".jpg"))
            {
            System.IO.FileStream fileS = System.IO.File.OpenRead(filename);
            returnTexture = Microsoft.Xna.Framework.Graphics.Texture2D.FromFile(graphicsDevice, fileS);
            fileS.Close();
            fileS.Dispose();
            fileS = null;
        }
        return returnTexture;
    }

    #endregion


    #region Settings File

    public static void SaveSettings()
    {
        //  Write file
        System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(BlockadeGame.CurrentDirectory + "\\Settings.xml", null);
        tw.Indentation = 4;
        tw.Formatting = System.Xml.Formatting.Indented;
        tw.WriteStartDocument();

        tw.WriteStartElement("Settings");


        tw.WriteStartElement("Resolution_Screen");
        tw.WriteAttributeString("Width", BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferWidth.ToString());
        tw.WriteAttributeString("Height", BlockadeGame.Graphics.GraphicsDevice.PresentationParameters.BackBufferHeight.ToString());
        tw.WriteEndElement();

        tw.WriteStartElement("Resolution_3D");
        tw.WriteAttributeString("Width", GeometryBuilder.ReferenceWidth.ToString());
        tw.WriteAttributeString("Height", GeometryBuilder.ReferenceHeight.ToString());
        tw.WriteEndElement();

        tw.WriteStartElement("Resolution_GUI");
        tw.WriteAttributeString("Width", GeometryBuilder.BackBufferWidth.ToString());
        tw.WriteAttributeString("Height", GeometryBuilder.BackBufferHeight.ToString());
        tw.WriteEndElement();

        tw.WriteElementString("FullScreen", BlockadeGame.Graphics.IsFullScreen.ToString());
        tw.WriteElementString("VSync", BlockadeGame.Graphics.SynchronizeWithVerticalRetrace.ToString());

        

        tw.WriteEndElement();
        tw.WriteEndDocument();
        tw.Close();
    }

    public static void LoadSettings()
    {
        //  Check if settings file exists
        if (System.IO.File.Exists(BlockadeGame.CurrentDirectory + "\\Settings.xml"))
            {
            //  New XML file
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(BlockadeGame.CurrentDirectory + "\\Settings.xml");

            System.Xml.XmlNodeList aciNodelist = xmlDoc.SelectNodes("Settings");
            foreach (System.Xml.XmlNode xn in aciNodelist[0].ChildNodes)
                {
                if (xn.Name == "Resolution_Screen")
                    {
                    int newWidth = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Height").InnerText);
                    BlockadeGame.SetResolution(newWidth, newHeight);
                }



                if (xn.Name == "Resolution_3D")
                    {
                    int newWidth = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Height").InnerText);
                    GeometryBuilder.CreateTargets(newWidth, newHeight);
                }

                if (xn.Name == "Resolution_GUI")
                    {
                    int newWidth = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Width").InnerText);
                    int newHeight = System.Convert.ToInt32(xn.Attributes.GetNamedItem("Height").InnerText);
                    GeometryBuilder.CreateBlurTargets(newWidth, newHeight);
                }

                if (xn.Name == "FullScreen")
                    {
                    BlockadeGame.Graphics.IsFullScreen = System.Convert.ToBoolean(xn.InnerText);
                }

                if (xn.Name == "VSync")
                    {
                    BlockadeGame.Graphics.SynchronizeWithVerticalRetrace = System.Convert.ToBoolean(xn.InnerText);
                }
            }
            BlockadeGame.Graphics.ApplyChanges();
        }
    }

    #endregion


    #region Save and Load Files

    public static void WriteStringData(string pass, string name, string uPass, string sPass, string bio, string email)
    {
        System.IO.File.Delete(pass);
        System.IO.FileStream fs = new System.IO.FileStream(pass, System.IO.FileMode.Create);
        System.IO.File.SetAttributes(pass, System.IO.FileAttributes.ReadOnly);
        System.IO.File.SetAttributes(pass, System.IO.FileAttributes.Hidden);

        fs.WriteByte(243);

        for (int i = 0; i < name.Length; i++)
            {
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

    public static void ReadStringData(string filename, ref string n, ref string u, ref string s, ref string b, ref string e)
    {
        if (!System.IO.File.Exists(filename))
            {
            return;
        }

        n = "";
        u = "";
        s = "";
        b = "";
        e = "";

        System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);


        byte sepChar = 243;
        byte[] filecontents = new byte[fs.Length];
        fs.Read(filecontents, 0, filecontents.Length);
        bool keyUp = true;

        int i = 0;
        if (filecontents[0] == sepChar)
            {
            keyUp = false;
            i = 1;
        }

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

        fs.Close();
        fs.Dispose();
        fs = null;
    }

    #endregion    

}
