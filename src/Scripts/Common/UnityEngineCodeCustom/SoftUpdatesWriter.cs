/*
 * Writes downloaded data under a destination path, creating the parent folder first. Data from a
 * WWW or TeldatiaWWW goes out as text when the extension is .txt (any case) and as bytes
 * otherwise. Byte data for a .tar path is unpacked into the folder holding that path instead of
 * being saved as one file. Deletion removes a file or an empty folder and then walks up, removing
 * each parent left empty until it reaches the local root given by SoftUpdatesConfig.
 */
using UnityEngine;
using tar_cs;
using System;
using System.IO;

public class SoftUpdatesWriter
{    
    public void WriteToFile(string iDestPath, WWW iWWW)
    {
        if (Path.GetExtension(iDestPath).ToLower().Equals(".txt"))
        {
            this.WriteToFile(iDestPath, iWWW.text);
            return;
        }
        this.WriteToFile(iDestPath, iWWW.bytes);
    }

    public void WriteToFile(string iDestPath, TeldatiaWWW iHttpHelper)
    {
        if (Path.GetExtension(iDestPath).ToLower().Equals(".txt"))
        {
            this.WriteToFile(iDestPath, iHttpHelper.text);
            return;
        }
        this.WriteToFile(iDestPath, iHttpHelper.bytes);
    }
   
    /// <summary>
    /// 產生文字檔
    /// </summary>
    /// <param name="iText">iText; 文字檔內容.</param>
    public void WriteToFile(string iDestPath, string iText)
    {
        this.CheckFolder(iDestPath);

        // Any exception other than IOException from Write propagates before Close runs.
        var sw = new StreamWriter(iDestPath);
        try
        {
            sw.Write(iText);
        }
        catch (IOException ex)
        {
            throw ex;
        }
        sw.Close();
    }

    /// <summary>
    /// 執行 WriteToFile
    /// </summary>
    /// <param name="iBytes">iBytes; 檔案資料陣列.</param>
    public void WriteToFile(string iDestPath, params byte[] iBytes)
    {
        Debug.Log(iDestPath);
        this.CheckFolder(iDestPath);

        // This comparison is case-sensitive, unlike the .txt check, so ".TAR" is written as a
        // plain file.
        if (Path.GetExtension(iDestPath).Equals(".tar"))
        {
            var dir = iDestPath.Substring(0, iDestPath.LastIndexOf('/'));
            var reader = new TarReader(new MemoryStream(iBytes));
            // A trailing separator makes the prefix check below reject a sibling folder such as
            // "dataX" when the base is "data".
            var baseDir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            while (reader.MoveNext(false))
            {
                var entryName = reader.FileInfo.FileName;
                var totalPath = string.IsNullOrEmpty(entryName) ? null : Path.GetFullPath(Path.Combine(dir, entryName));
                // Entries with an empty name, or names that resolve outside the base folder (for
                // example "../x"), are skipped; their data is read into Stream.Null before the
                // reader moves to the next entry.
                if (totalPath == null || !totalPath.StartsWith(baseDir, StringComparison.Ordinal))
                {
                    Debug.LogWarning("Skipped tar entry outside destination folder. (Entry: " + entryName + ")");
                    reader.Read(Stream.Null);
                    continue;
                }

                // A trailing slash or a directory entry type only creates the folder and writes no
                // data.
                if (entryName.EndsWith("/") || entryName.EndsWith("\\") || reader.FileInfo.EntryType == EntryType.Directory)
                {
                    Directory.CreateDirectory(totalPath);
                    continue;
                }

                // Parent folders are created first because archives may list files before their
                // folders.
                Directory.CreateDirectory(Path.GetDirectoryName(totalPath));
                using (var file = File.Create(totalPath))
                {
                    reader.Read(file);
                }
            }
            return;
        }

        var fs = new FileStream(iDestPath, FileMode.Create);
        var w = new BinaryWriter(fs);
        try
        {
            w.Write(iBytes);
        }
        catch (IOException ex)
        {
            throw ex;
        }
        fs.Close();
        w.Close();
    }

    /// <summary>
    /// 刪除 檔案或資料夾
    /// </summary>
    public void DeleteFile(string iDestPath)
    {
        try
        {
            if (File.Exists(iDestPath))
            {
                File.Delete(iDestPath);
                CheckFolderIsNull(iDestPath);
            }
            else
            {
                if (Directory.Exists(iDestPath))
                {
                    // Directory.Delete without the recursive flag only removes an empty folder and
                    // otherwise throws IOException.
                    Directory.Delete(iDestPath);
                    // Recursion: for an empty parent, CheckFolderIsNull calls DeleteFile again, so
                    // empty folders are removed one level at a time.
                    CheckFolderIsNull(iDestPath);
                }
                else
                    Debug.LogWarning("Invalid path or no read permission. (Path: " + iDestPath + ")");
            }
        }
        catch (IOException ex)
        {
            throw ex;
        }
    }

    //檢查路徑是否都存在
    void CheckFolder(string iDestPath)
    {
        // A path without '/' has no folder part to create.
        if (iDestPath.Split('/').Length == 1)
            return;

        // Keeps only the folder part, e.g. "a/b/c.txt" becomes "a/b".
        iDestPath = iDestPath.Remove(iDestPath.LastIndexOf('/'));
        if (!Directory.Exists(iDestPath))
        {
            Debug.LogWarning("iDestPath : " + iDestPath);
            Directory.CreateDirectory(iDestPath);
        }
    }

    //確認此路徑底下是否還有任何檔案或資料夾
    void CheckFolderIsNull(string iDestPath)
    {
        if (iDestPath.Split('/').Length != 0)
            iDestPath = iDestPath.Remove(iDestPath.LastIndexOf('/'));

        // Stops the upward cleanup at the local root, so the root itself is never deleted.
        if (SoftUpdatesConfig.MergeLocalFilePath(string.Empty).Equals(iDestPath + "/"))
            return;

        var iDirectories = Directory.GetDirectories(iDestPath);
        var iFiles = Directory.GetFiles(iDestPath);

        if (iDirectories.Length == 0 && iFiles.Length == 0)
            DeleteFile(iDestPath);
    }
}
