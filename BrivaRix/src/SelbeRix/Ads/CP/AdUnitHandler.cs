/*
 * Keeps the local copies of one ad unit's six resource files (five images and a video) and reports
 * in IsReady whether all of them are present. The constructor checks the cached files first. When
 * any is missing or has the wrong hash, it starts Fetch without awaiting it. Fetch registers the
 * unit with FileCP, downloads the missing files on a worker task, unregisters the unit, and then
 * runs the check again through OnLoaded. File names must resolve inside the hicp save folder, or
 * nothing is downloaded and the unit is never ready.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace SelbeRix.Ads.CP
{
    public class AdUnitHandler
    {
        internal AdUnit AdUnit;

        /// <summary>
        /// A null unit, or one whose id FileCP already lists as downloading, leaves IsReady false
        /// and starts no second download for it.
        /// </summary>
        internal AdUnitHandler(AdUnit adUnit)
        {
            this.AdUnit = adUnit;
            if (adUnit != null && FileCP.IsDownloading(adUnit) == false)
            {
                IsReady = CheckAdUnit(adUnit);
                if (!IsReady)
                {
                    // The returned task is not awaited, so the constructor returns with IsReady
                    // false; IsReady turns true only later, when OnLoaded finds every file.
                    Fetch(adUnit);
                }
            }
        }

        internal bool IsReady { get; private set; }

        private async Task Fetch(AdUnit adUnit)
        {
            // This gives the same folder as CPUtil.GetFilePath, so downloaded files land where
            // CheckAdUnit looks for them.
            string savePath = string.Format("{0}/hicp/", Application.persistentDataPath);
            if (!HasValidFileNames(adUnit))
            {
                return;
            }
            // The unit id stays in FileCP's list for the whole download, so handlers created
            // meanwhile for the same id skip fetching.
            await Task.Run(() =>
            {
                FileCP.AddFetch(adUnit);
                if (adUnit != null)
                {
                    Debug.Log("下载adUnit: " + adUnit.AdUnitId);

                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.BgImg), savePath + adUnit.AdResouces.BgImg);
                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.BorderImg), savePath + adUnit.AdResouces.BorderImg);
                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.CloseBtnImg), savePath + adUnit.AdResouces.CloseBtnImg);
                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.DownloadBtnImg), savePath + adUnit.AdResouces.DownloadBtnImg);
                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.IconImg), savePath + adUnit.AdResouces.IconImg);
                    DownloadFile(CPUtil.GetFileUrl(adUnit.AdResouces.Video), savePath + adUnit.AdResouces.Video);

                }
                FileCP.DelectFetch(adUnit);
            });
            // Runs after the worker task finishes and rechecks the hashes, so a corrupt download
            // is deleted and IsReady stays false.
            OnLoaded();
        }

        private void OnLoaded()
        {
            IsReady = CheckAdUnit(AdUnit);
        }

        /// <summary>
        /// The hash checks must run before the existence checks, because a file with a mismatched
        /// hash is deleted and then counts as missing.
        /// </summary>
        private bool CheckAdUnit(AdUnit adUnit)
        {
            if (adUnit != null && HasValidFileNames(adUnit))
            {
                CheckFileMD5(adUnit.AdResouces.BgImg);
                CheckFileMD5(adUnit.AdResouces.BorderImg);
                CheckFileMD5(adUnit.AdResouces.CloseBtnImg);
                CheckFileMD5(adUnit.AdResouces.DownloadBtnImg);
                CheckFileMD5(adUnit.AdResouces.IconImg);
                CheckFileMD5(adUnit.AdResouces.Video);
                if (CheckFileExists(adUnit.AdResouces.BgImg) &&
                    CheckFileExists(adUnit.AdResouces.BorderImg) &&
                    CheckFileExists(adUnit.AdResouces.CloseBtnImg) &&
                    CheckFileExists(adUnit.AdResouces.DownloadBtnImg) &&
                    CheckFileExists(adUnit.AdResouces.IconImg) &&
                    CheckFileExists(adUnit.AdResouces.Video)
                    )
                {
                    return true;
                }
            }
            return false;
        }

        private void CheckFileMD5(string fileName)
        {
            string savePath = CPUtil.GetFilePath(fileName);
            if (FileController.Instance.Exists(savePath))
            {
                // The expected hash is the part of the name before the first dot, so "abc123.png"
                // must hash to "abc123" or the file is deleted.
                string md5 = fileName.Split('.')[0];
                string fileMD5 = FileController.Instance.GetFileMD5(savePath);
                if (!fileMD5.Equals(md5))
                {
                    FileController.Instance.Delete(savePath);
                }
            }
        }

        /// <summary>
        /// Returns false for a null unit and for any null or empty resource name, because each name
        /// goes through IsInsideSaveFolder.
        /// </summary>
        private static bool HasValidFileNames(AdUnit adUnit)
        {
            return adUnit != null &&
                IsInsideSaveFolder(adUnit.AdResouces.BgImg) &&
                IsInsideSaveFolder(adUnit.AdResouces.BorderImg) &&
                IsInsideSaveFolder(adUnit.AdResouces.CloseBtnImg) &&
                IsInsideSaveFolder(adUnit.AdResouces.DownloadBtnImg) &&
                IsInsideSaveFolder(adUnit.AdResouces.IconImg) &&
                IsInsideSaveFolder(adUnit.AdResouces.Video);
        }

        private static bool IsInsideSaveFolder(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            try
            {
                // An empty name yields the folder path with its trailing slash, which serves as
                // the prefix every resource path must share.
                string baseDir = Path.GetFullPath(CPUtil.GetFilePath(string.Empty));
                string fullPath = Path.GetFullPath(CPUtil.GetFilePath(fileName));
                // The path must be strictly longer than the folder, so a name that resolves to the
                // folder itself is rejected; a name like "../x" resolves outside the folder and
                // also fails the prefix test.
                return fullPath.Length > baseDir.Length && fullPath.StartsWith(baseDir, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CheckFileExists(string fileName)
        {
            string savePath = CPUtil.GetFilePath(fileName);
            if (FileController.Instance.Exists(savePath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Files already on disk are not downloaded again, so a partial set is completed rather
        /// than replaced.
        /// </summary>
        private void DownloadFile(string url, string savePath)
        {
            if (!FileController.Instance.Exists(savePath))
            {
                FileController.Instance.DownLoadFileByWebRequest(url, savePath);
            }
        }

    }
}
