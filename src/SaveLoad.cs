/*
 * Reads, writes and removes GameSet files in the persistent data folder with BinaryFormatter. Load
 * takes a file name with its extension, as listed in the dropdowns, while Save and Delete take the
 * bare set name and append ".dat".
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoad : MonoBehaviour {
    public static GameSet Load(string name) {
        string path = Application.persistentDataPath + "/" + name;
        FileStream dataStream;

        // A missing file is logged and an empty GameSet is returned rather than an exception.
        if (File.Exists(path)) {
            dataStream = File.OpenRead(path);
        } else {
            Debug.LogError("File not found");
            return new GameSet();
        }

        BinaryFormatter converter = new BinaryFormatter();
        converter.Binder = new GameSetBinder();
        GameSet gs;
        // The finally closes the stream even when deserializing throws.
        try {
            gs = (GameSet)converter.Deserialize(dataStream);
        } finally {
            dataStream.Close();
        }

        return gs;
    }

    public static void Delete(string name) {
        string path = Application.persistentDataPath + "/" + name + ".dat";
        if (File.Exists(path)) {
            File.Delete(path);
        }
    }

    public static void Save(GameSet gs) {
        string path = Application.persistentDataPath + "/" + gs.getName() + ".dat";
        FileStream dataStream;

        if (File.Exists(path)) {
            dataStream = File.OpenWrite(path);
        } else {
            dataStream = File.Create(path);
        }

        BinaryFormatter converter = new BinaryFormatter();
        converter.Serialize(dataStream, gs);
        dataStream.Close();
    }

    private sealed class GameSetBinder : SerializationBinder {
        /// <summary>
        /// Returns GameSet for its full type name and throws a SerializationException for any other
        /// name the formatter asks it to resolve.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(GameSet).FullName) {
                return typeof(GameSet);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
