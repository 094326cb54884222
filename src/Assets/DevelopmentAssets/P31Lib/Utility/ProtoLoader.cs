/*
 * Wraps protobuf-net's Serializer to read and write objects from Unity resources, files on disk
 * and in-memory byte arrays. The load methods return default(T) when the resource or file is
 * absent instead of throwing. Each method opens its own stream and disposes it before returning.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf;

public static class ProtoLoader
{
	public static T loadObjectFromResources<T>(string resourcePath)
	{
		TextAsset textAsset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
		// Resources.Load yields null when nothing exists at the path or the asset is not a
		// TextAsset, so the caller gets default(T), which is null for reference types.
		if (textAsset == null)
			return default(T);
		
		T obj = default(T);
		using (MemoryStream stream = new MemoryStream(textAsset.bytes))
	       	obj = Serializer.Deserialize<T>(stream);
		
		return obj;
	}

    public static T loadObjectFromPath<T>(string path)
    {
        // Checking first makes a missing file return default(T) instead of an exception from
        // FileMode.Open.
        if (!File.Exists(path))
            return default(T);

        T obj = default(T);
        using (FileStream stream = new FileStream(path, FileMode.Open))
            obj = Serializer.Deserialize<T>(stream);

        return obj;
    }

    public static void saveObjectToPath<T>(string objPath, string fileName, T serializedObject)
    {
        //create savedData folder if it is not exists
        if (!Directory.Exists(objPath))
        {
            Directory.CreateDirectory(objPath);
        }

        // The path is plain concatenation, so objPath needs a trailing separator: "saves/" +
        // "a.bin" gives "saves/a.bin", but "saves" gives "savesa.bin". FileMode.Create overwrites
        // an existing file.
        using (FileStream stream = new FileStream(objPath + fileName, FileMode.Create))
            Serializer.Serialize(stream, serializedObject);
    }
	
    public static byte[] serializeProtoObject<T>(T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize<T>(stream, obj);
            // ToArray returns only the bytes written, not the stream's whole buffer.
            return stream.ToArray();
        }
    }

    public static T deserializeProtoObject<T>(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
            return Serializer.Deserialize<T>(stream);
    }

    /// <summary>
    /// Overload for when the type is only known at runtime.
    /// </summary>
    public static object deserializeProtoObject(Type type, byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
			return Serializer.NonGeneric.Deserialize(type, stream);
		}

}
