/*
 * Singleton of file helpers for downloading a URL to a local path, writing text files, deleting
 * single files or every unlisted file under Application.persistentDataPath, and reporting sizes
 * and hashes. A download first asks the server for the length with a HEAD request, then copies the
 * response body in 1024-byte chunks until that length is reached. Any failure removes the partial
 * file. Directory walks share GetSubDirectorieInfos, which lists a folder before its subfolders,
 * and GetAllFileInfo collects the files of every folder it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;

public class FileController : Singleton<FileController> {
    public enum DeleteType
    {
        DeletFiles,
        PersistFiles
    }

    public void DownLoadFileByWebRequest(string downloadUrl, string savePath)
    {
        // An existing file is deleted first, so the stream below opens empty, lStartPos is 0 and
        // the range request asks for the whole file.
        if (File.Exists(savePath))
        {
            Delete(savePath);
        }

        try
        {
            using (FileStream fs = new FileStream(savePath, FileMode.OpenOrCreate, FileAccess.Write))
            {
                float downloadProgress = 0;

                long lStartPos = fs.Length;
                long lDownLength = GetWebFileLength(downloadUrl);
                // GetWebFileLength returns -1 on failure, which fails the download.
                if (lDownLength < 0)
                {
                    throw new WebException("No length for " + downloadUrl);
                }
                // A zero-length resource skips the request and leaves an empty file at savePath.
                if (lStartPos < lDownLength)
                {
                    fs.Seek(lStartPos, SeekOrigin.Begin);
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
                    // Both timeouts are in milliseconds: 600000 allows ten minutes per read or
                    // write, and 100000 allows 100 seconds for the response.
                    webRequest.ReadWriteTimeout = 600000;
                    webRequest.Timeout = 100000;
                    webRequest.AddRange((int)lStartPos);
                    using Stream stream = webRequest.GetResponse().GetResponseStream();
                    byte[] btContent = new byte[1024];



                    int intSize = stream.Read(btContent, 0, btContent.Length);
                 
                   
                    while (intSize > 0)
                    {
                        // Once the byte count equals the HEAD length, any further chunk is dropped
                        // and the loop ends.
                        if (lDownLength == lStartPos)
                        {
                            downloadProgress = 1;
                            break;
                        }
                        fs.Write(btContent, 0, intSize);
                        lStartPos += intSize;

                        downloadProgress = lStartPos * 1f / lDownLength;

                        intSize = stream.Read(btContent, 0, btContent.Length);

                     
                    }
                    stream.Close();
                    stream.Dispose();
                }

                fs.Close();
                fs.Dispose();
            }
        }
        catch (Exception e)
        {
            Debug.Log("DownLoadFileByWebRequest ========================" + e.Message);
            // A failed download leaves no empty or truncated file behind.
            Delete(savePath);
        }
    }
    /// <summary>
    /// Creates the parent folder when it is missing, then writes the content, replacing any file
    /// already at the path.
    /// </summary>
    public void CreateFile(string filePath, string content)
    {
        FileInfo fileInfo = new FileInfo(filePath);
        if (!Directory.Exists(fileInfo.DirectoryName))
        {
            Directory.CreateDirectory(fileInfo.DirectoryName);
        }
        File.WriteAllText(filePath, content);
    }

    /// <summary>
    /// A null or empty path, or one with no file, is ignored rather than throwing.
    /// </summary>
    public void Delete(string filePath)
    {
        if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    /// <summary>
    /// DeletFiles removes each listed path. PersistFiles keeps the listed paths and deletes every
    /// other file under Application.persistentDataPath. Any other value does nothing.
    /// </summary>
    public void Delete(List<string> filePathList, DeleteType deleteType)
    {
        switch (deleteType)
        {
            case DeleteType.DeletFiles:
                foreach (string filePath in filePathList)
                {
                    Delete(filePath);
                }
                break;
            case DeleteType.PersistFiles:
                DeletFileByPersistFiles(filePathList);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns 0 when no file exists at the path.
    /// </summary>
    public long GetFileSize(string filePath)
    {
        long fileLength = 0;
        if (this.Exists(filePath))
        {
            FileInfo fileInfo = new FileInfo(filePath);
            fileLength = fileInfo.Length;
        }
        return fileLength;
    }

    /// <summary>
    /// Sums the lengths of every file under Application.persistentDataPath, including its
    /// subfolders.
    /// </summary>
    public long GetDirectorySize(string path)
    {
        long total = 0;
        List<FileInfo> fileInfos = GetAllFileInfo(Application.persistentDataPath);
        for (int i = 0; i < fileInfos.Count; i++)
        {
            total += fileInfos[i].Length;
        }
        return total;
    }
    /// <summary>
    /// Returns null when the file is missing; otherwise the hash comes from the MD5 helper.
    /// </summary>
    public string GetFileMD5(string filePath)
    {
        string md5 = null;
        if (this.Exists(filePath))
        {
            md5 = MD5.GetMD5ByMD5CryptoService(filePath);
        }
        return md5;
    }
    public bool Exists(string filePath)
    {
        if (File.Exists(filePath))
        {
            return true;
        }
        return false;
    }

    private void DeletFileByPersistFiles(List<string> filePathList)
    {
        List<FileInfo> fileInfos = GetAllFileInfo(Application.persistentDataPath);
        for (int i = 0; i < fileInfos.Count; i++)
        {
            // Matching uses exact string equality against FileInfo.FullName, so kept paths must be
            // absolute and spelled the same way, including case.
            if (filePathList.Contains(fileInfos[i].FullName))
            {
                continue;
            }
            File.Delete(fileInfos[i].FullName);
        }
  
        //清除空目录
        DirectoryInfo fileDirectory = new DirectoryInfo(Application.persistentDataPath);
        List<DirectoryInfo> directoryInfos = new List<DirectoryInfo>();
        GetSubDirectorieInfos(fileDirectory, ref directoryInfos);
        for (int i = 1; i < directoryInfos.Count; i++)
        {

            // Folders are listed parent first, so a parent that only becomes empty when its child
            // is removed survives this pass; the data folder itself, listed first, is kept.
            if (directoryInfos[i].GetFileSystemInfos().Length <= 0)
            {
                Directory.Delete(directoryInfos[i].FullName);
            }
        }
    }
    /// <summary>
    /// Returns the files of the root and of every subfolder at any depth; an empty tree gives an
    /// empty list.
    /// </summary>
    private List<FileInfo> GetAllFileInfo(string directory)
    {
        List<FileInfo> fileInfoList = new List<FileInfo>();
        DirectoryInfo directoryInfo = new DirectoryInfo(directory);
        List<DirectoryInfo> directoryInfos = new List<DirectoryInfo>();
        GetSubDirectorieInfos(directoryInfo, ref directoryInfos);
        foreach (DirectoryInfo subDirectortInfo in directoryInfos)
        {
            FileInfo[] fileInfos = subDirectortInfo.GetFiles();
            foreach (FileInfo fileInfo in fileInfos)
            {
                fileInfoList.Add(fileInfo);
            }
        }
        return fileInfoList;
    }
    /// <summary>
    /// Appends the folder before recursing into each child, so the list is in depth-first pre-order
    /// with the starting folder at index 0.
    /// </summary>
    private void GetSubDirectorieInfos(DirectoryInfo directoryInfo, ref List<DirectoryInfo> directoryInfos)
    {
        directoryInfos.Add(directoryInfo);
        DirectoryInfo[] subDirectoryInfos = directoryInfo.GetDirectories();
        foreach (DirectoryInfo subDirectoryInfo in subDirectoryInfos)
        {
            GetSubDirectorieInfos(subDirectoryInfo, ref directoryInfos);
        }
    }
    /// <summary>
    /// Takes the text after the last '/', then the text before the first '.', and lowercases it, so
    /// "cache/abc.tar.gz" gives "abc".
    /// </summary>
    private string GetMD5ByFileName(string fileName)
    {
        string md5 = null;
        if (!string.IsNullOrEmpty(fileName))
        {
            string endFileName = null;
            if (fileName.Contains("/"))
            {
                string[] strCollections = fileName.Split('/');
                endFileName = strCollections[strCollections.Length - 1];
            }
            else
            {
                endFileName = fileName;
            }
            if (endFileName.Contains("."))
            {
                string[] strCollections = endFileName.Split('.');
                md5 = strCollections[0];
            }
            else
            {
                md5 = endFileName;
            }
        }
        return md5.ToLower();
    }

    /// <summary>
    /// Sends a HEAD request so only the length is fetched; any exception returns -1.
    /// </summary>
    private long GetWebFileLength(string url)
    {
        try
        {
            // HttpWebResponse.ContentLength is -1 when the server sends no Content-Length header,
            // and the download treats that as a failure too.
            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
            request.Method = "HEAD";
            using System.Net.HttpWebResponse response = request.GetResponse() as System.Net.HttpWebResponse;
            Debug.Log("ContentLength--->" + url + "   " + response.ContentLength);
            return response.ContentLength;
        }
        catch (Exception ec)
        {
            Debug.LogError("ec--->" + url + "   " + ec);
            return -1;
        }
    }
}
