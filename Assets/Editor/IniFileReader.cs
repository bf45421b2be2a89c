/*
 * Looks up one value in an INI-style text file loaded through EditorGUIUtility.Load. The lookup
 * finds the "[section]" header, limits the search to the text before the next '[', and returns the
 * rest of the "key=" line.
 */
using UnityEngine;
using UnityEditor;

public class IniFileReader 
{
    public enum ConfigDataType
    {
        EntityConfig,
        PieceConfig,
    };
    private const string CONFIG_INI_FILE_FOLDER = "ConfigFiles/";

    /// <summary>
    /// Returns null when the file, the section or the key is not found.
    /// </summary>
    public static string ReadContent(ConfigDataType dataType, string section, string key)
    {
        TextAsset file = null;
        string path = string.Empty;
        switch (dataType)
        {
            case ConfigDataType.EntityConfig:
                {
                    path = CONFIG_INI_FILE_FOLDER + "EntityConfig.txt";
                }
                break;
            case ConfigDataType.PieceConfig:
                {
                    path = CONFIG_INI_FILE_FOLDER + "PieceConfig.txt";
                }
                break;
        }
        UnityEngine.Object load = EditorGUIUtility.Load(path);

        if (load == null)
        {
            Debug.LogError(path + " not exists! Process abort!");
            return null;
        }

        file = load as TextAsset;
        string allText = file.text;
        string sectionHead = "[" + section + "]";
        // The key must start a line and be followed directly by '=', with no spaces in between.
        string keyHead = "\n" + key + "=";
        int sectionIndex = allText.IndexOf(sectionHead);
        int nextSectionIndex = allText.IndexOf('[', sectionIndex + sectionHead.Length);

        int keyIndex = -1;

        // With no later '[', the search runs to the end of the text. Otherwise it stays inside the
        // section.
        if (nextSectionIndex <= 0)
            keyIndex = allText.IndexOf(keyHead, sectionIndex + sectionHead.Length);
        else
            keyIndex = allText.IndexOf(keyHead, sectionIndex + sectionHead.Length, nextSectionIndex - sectionIndex - sectionHead.Length);

        if (sectionIndex == -1 || keyIndex == -1)
        {
            return null;
        }
        // For "[A]\nk=5\r\n[B]" with section A and key k, the key is found at index 3 and the line
        // ends at index 8. Substring(6, 2) gives "5\r", and the trim returns "5".
        int lineEndIndex = allText.IndexOf("\n", keyIndex + keyHead.Length);
        string lastReadString = string.Empty;
        if (lineEndIndex == -1)
        {
            lastReadString = allText.Substring(keyIndex + keyHead.Length);
        }
        else
        {
            lastReadString = allText.Substring(keyIndex + keyHead.Length, (lineEndIndex - keyIndex - keyHead.Length));
        }

        return lastReadString.TrimEnd('\r');
    }
}
