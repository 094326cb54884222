/*
 * Holds the storage paths and server settings for soft updates and builds TeldatiaWWW requests
 * from them. A singleton constructor reads the UrlSetting text resource as JSON into readonly
 * fields. Local paths are derived from Application.persistentDataPath, while remote URLs come
 * either from that config or from the roots stored in SoftUpdatesData. Each Post method only
 * constructs the helper, and nothing is sent until the caller calls Send.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoftUpdatesConfig
{

    static SoftUpdatesConfig instance = null;
    /// <summary>
    /// Read once at type initialisation; PATH_ASSET combines this same root with the PATH_FILES
    /// folder.
    /// </summary>
    public static readonly string DEVICE_STORAGE_PATH = Application.persistentDataPath;
    
	public static string PATH_ASSET = DEVICE_STORAGE_PATH + "/Teldatia/SoftUpdates/Assets";
    public const string PATH_ROOT = "file://";
    public const string PATH_FILES = "/Teldatia/SoftUpdates/Assets";
    public const string PATH_URL_SETTING = "UrlSetting";
    public const string PATH_LISTS = "/Teldatia/SoftUpdates/Lists";

    public static void CreateInstance()
    {
        if (instance == null)
        {
            instance = new SoftUpdatesConfig();
        }
    }

    public static SoftUpdatesConfig Instance { get { return instance; } }

    public static void DestroyInstance()
    {
        instance = null;
        System.GC.Collect();
    }

    /// <summary>
    /// Stays empty until the constructor fills it. A key missing from its JSON table leaves null
    /// here rather than throwing.
    /// </summary>
    public readonly string JSON_NODE_MD5_URL_ROOT = string.Empty;
    readonly string JSON_APP_ID = string.Empty;
    readonly string JSON_NODE_ID = string.Empty;
    readonly string JSON_NODE_TYPE = string.Empty;

    //GET
    public readonly string JSON_NODE_MD5 = string.Empty;
    public readonly string JSON_NODE_STATUS = string.Empty;
    public readonly string JSON_NODE_URL_ROOT = string.Empty;
    public readonly string JSON_FILE_URL_ROOT = string.Empty;

    readonly string JSON_LIST_NAME = string.Empty;
    readonly string JSON_LIST_EXTENSION = string.Empty;
    /// <summary>
    /// Expects a NodeMd5 object with URL, Post and Get sub-objects, plus a List object. If one of
    /// these is missing, indexing the resulting null throws; the exception is logged and rethrown,
    /// so CreateInstance fails and stores no instance.
    /// </summary>
    public SoftUpdatesConfig()
    {
        try
        {
            TextAsset ta = (Resources.Load(PATH_URL_SETTING, typeof(TextAsset)) as TextAsset);
            Hashtable jsonData = (MiniJSON.jsonDecode(ta.text) as Hashtable);

            Hashtable nodeMd5 = (jsonData["NodeMd5"] as Hashtable);
            Hashtable post = (nodeMd5["Post"] as Hashtable);
            Hashtable get = (nodeMd5["Get"] as Hashtable);

            Hashtable list = (jsonData["List"] as Hashtable);

            JSON_NODE_MD5_URL_ROOT = (nodeMd5["URL"] as string);
            JSON_APP_ID = (post["AppId"] as string);
            JSON_NODE_ID = (post["NodeId"] as string);
            JSON_NODE_TYPE = (post["NodeType"] as string);
            JSON_NODE_MD5 = (get["NodeMd5"] as string);
            JSON_NODE_STATUS = (get["NodeStatus"] as string);
            JSON_NODE_URL_ROOT = (get["NodeUrlRoot"] as string);
            JSON_FILE_URL_ROOT = (get["FileUrlRoot"] as string);
            JSON_LIST_NAME = (list["ListName"] as string);
            JSON_LIST_EXTENSION = (list["ListExtension"] as string);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            throw ex;
        }
    }
    
    /// <summary>
    /// Concatenates the storage root, PATH_LISTS, nodeID and the configured list extension exactly
    /// as given, with no separator added between them.
    /// </summary>
    public string MergeLocalListPath(string nodeID)
    {
        return DEVICE_STORAGE_PATH + PATH_LISTS + nodeID + JSON_LIST_EXTENSION;
    }

    /// <summary>
    /// For example, "ui/a.png" gives persistentDataPath + "/Teldatia/SoftUpdates/Assets/ui/a.png";
    /// being static, it works without the instance.
    /// </summary>
    public static string MergeLocalFilePath(string iFileSubPath)
    {
        return string.Format("{0}{1}/{2}", DEVICE_STORAGE_PATH, PATH_FILES, iFileSubPath);
    }

    public TeldatiaWWW PostLoadLocalNodeList(string nodeID)
    {
        string _url = "file://" + MergeLocalListPath(nodeID);
        return new TeldatiaWWW(_url);
    }

    public TeldatiaWWW PostLoadLocalNodeAsset(string iFileSubPath)
    {
        string _url = "file://" + MergeLocalFilePath(iFileSubPath);
        return new TeldatiaWWW(_url);
    }

    public TeldatiaWWW PostRequestNodeMd5AndFileUrlRoot(string nodeID, NodeType nodeType)
    {
        // For node "n1" the URL is JSON_NODE_MD5_URL_ROOT + "n1.jsp", so the root must end with
        // whatever separator the server expects.
        string _url = JSON_NODE_MD5_URL_ROOT + string.Format("{0}.jsp", nodeID);
        TeldatiaWWW _httpHelper = new TeldatiaWWW(_url);

        Debug.Log(JSON_NODE_MD5_URL_ROOT);
        return _httpHelper;

    }

    /// <summary>
    /// Reads NodeUrlRoot from the shared data at call time, so it yields a usable URL only once
    /// that field has been filled.
    /// </summary>
    public TeldatiaWWW PostRequestNodeList()
    {
        string _url = SoftUpdatesData.Instance.NodeUrlRoot;
        Debug.Log("PostRequestNodeList _url : " + _url);
        return new TeldatiaWWW(_url);
    }

    /// <summary>
    /// FileUrlRoot and iFileSubPath are joined without a separator, and the root is read at call
    /// time.
    /// </summary>
    public TeldatiaWWW PostRequestNodeAsset(string iFileSubPath)
    {
        string _url = SoftUpdatesData.Instance.FileUrlRoot + iFileSubPath;
        Debug.Log("PostRequestNodeAsset _url : " + _url);
		return new TeldatiaWWW (_url);
    }

   

    /// <summary>
    /// PUBLIC maps to "P", and every other NodeType maps to "S".
    /// </summary>
    private string FormatNodeType(NodeType iNodeType)
    {
        switch (iNodeType)
        {
            case NodeType.PUBLIC:
                return "P";
            default:
                return "S";
        }
    }
}
