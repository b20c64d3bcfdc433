/*
 * Saves and loads a single string in a file placed by platform: beside the app bundle's Documents
 * on iOS, in the parent of the persistent data folder on Android, and in the parent of the data
 * folder elsewhere.
 */
using System.IO;
using UnityEngine;

public class ValueOverTime : MonoBehaviour
{
    public void writeStringToFile(string str, string filename)
    {
        string path = pathForDocumentsFile(filename);
        // FileMode.Create replaces any existing file of that name.
        FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(file);
        sw.WriteLine(str);
        sw.Close();
        file.Close();
    }

    public string readStringFromFile(string filename)
    {
        string path = pathForDocumentsFile(filename);
        if (File.Exists(path))
        {
            FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(file);
            // Only the first line is read back, so a string containing line breaks returns only
            // its first line.
            string str = sr.ReadLine();
            sr.Close();
            file.Close();
            return str;
        }
        // A missing file gives null.
        return null;
    }

    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of the data path (/Data), then the last segment, so
            // /a/App.app/Data gives /a, and the file goes in /a/Documents.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        string dataPath = Application.dataPath;
        dataPath = dataPath.Substring(0, dataPath.LastIndexOf('/'));
        return Path.Combine(dataPath, filename);
    }
}
