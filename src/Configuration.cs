/*
 * Keeps per-user settings (window placement, opacity, font, background color, recent files, last
 * stroke style) in one shared object. Instance loads it once from Config.dat in the data folder,
 * or uses defaults. PersistFormData writes the whole object back. LoadFormData applies saved
 * window values only when a file was read this session.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Syrevo {
  [Serializable]
  class Configuration {
    // singleton
    static Configuration instance;
    private Configuration() { }
    internal static Configuration Instance {
      get {
        if (instance == null && File.Exists(PathConfig)) {
          instance = (Configuration)Utility.TDeSerialize(PathConfig);
          // The flag is static, so it is not serialized; it is true only when this session read
          // a saved file back.
          persist = instance != null;
        }
        // Reached when no file exists or deserialization gave null; defaults apply and persist
        // stays false.
        if (instance == null)
          instance = new Configuration();
        return instance;
      }
    }

    static string dataPath;
    public static string DataPath {
      get {
        if (dataPath == null) {
          dataPath = Application.UserAppDataPath;
          // Cuts everything after the first occurrence of the product name, such as the version
          // folder, before appending Data.
          dataPath = 
            dataPath.Remove(dataPath.IndexOf(Application.ProductName) + Application.ProductName.Length);
          dataPath += "\\Data";
          if (!Directory.Exists(dataPath))
            Directory.CreateDirectory(dataPath);
        }
        return dataPath;
      }
    }

    static string pathConfig;
    public static string PathConfig {
      get {
        if (pathConfig == null)
          pathConfig = DataPath + "/Config.dat";
        return pathConfig;
      }
    }

    Point mainFormLocation;
    Size mainFormSize;
    double Opacity;
    static bool persist;

    Font theFont;
    public Font TheFont {
      get { return theFont; }
      set { theFont = value; }
    }

    Color backgroundColor = Color.White;
    public Color BackgroundColor {
      get { return backgroundColor; }
      set { backgroundColor = value; }
    }

    List<string> filesMRU= new List<string>();
    public List<string> FilesMRU {
      get { return filesMRU; }
    }
    int numberOfMRU = 5;

    // last selection (style) info
    StrokeInfo selectionInfo = new StrokeInfo();
    public StrokeInfo SelectionInfo {
      get { return selectionInfo; }
      set { selectionInfo = value; }
    }
    
    public void PersistFormData(Form mainForm) {
      mainFormLocation = mainForm.Location;
      mainFormSize = mainForm.Size;
      Opacity = mainForm.Opacity;
      // Serializes the whole object, so font, color, recent files and selection info are saved
      // along with the form values.
      Utility.TSerialize(this, PathConfig);
    }

    public void LoadFormData(Form mainForm) {
      if (persist) {
        mainForm.Location = mainFormLocation;
        mainForm.Size = mainFormSize;
        mainForm.Opacity = Opacity;
      }
    }

    /// <summary>
    /// Moves the path to the front, removing any earlier copy first. With five entries, a sixth new
    /// path pushes the oldest out at index 5.
    /// </summary>
    public void AddFileName(string theFilePath) {
      if (filesMRU.Contains(theFilePath)) 
        filesMRU.Remove(theFilePath);
      filesMRU.Insert(0, theFilePath);
      if (filesMRU.Count > numberOfMRU)
        filesMRU.RemoveAt(numberOfMRU);
    }
  }
}
