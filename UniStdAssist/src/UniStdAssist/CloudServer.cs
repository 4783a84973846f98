/*
 * Walks a cloud library in which each folder holds a list.txt naming its files and subfolders. The
 * walk either collects the standard descriptions found there or copies one standard's folder to
 * local disk. ConnectCloudServer and DownloadCloud each start a worker thread and return at once.
 * Callers then poll _downloanding until it turns false and read _downloadErrMsg, where null means
 * success. _downloadAbort is shared with the recursive listing walk, which checks it between
 * entries, and SetAbort sets it and aborts the thread. CheckLatestVersionThread runs the listing
 * walk on the calling thread and passes version mismatches to PromptUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace UniStdAssist
{
    public class CloudServer
    {
        /// <summary>
        /// Base URLs must end in '/', because "list.txt" and entry names are appended to them
        /// directly.
        /// </summary>
        string _sAssistantURL = "http://cloudlib.example:800/CloudLib/Assistant/";
        string _sTRFURL       = "http://cloudlib.example:800/CloudLib/TRF/";

        /// <summary>
        /// These lists are filled in place by the listing walk. They are either passed in by the
        /// caller of ConnectCloudServer or created fresh by CheckLatestVersionThread.
        /// </summary>
        List<assStandard>  cloudAssMgr;
        List<assStandard>  cloudTRFMgr;
        /// <summary>
        /// Holds the most recently started worker; each start replaces it, and SetAbort aborts
        /// whichever one it holds.
        /// </summary>
        Thread thread;

        /// <summary>
        /// These properties are written by the worker thread and read by the polling caller.
        /// </summary>
        public string _downloadErrMsg{get;protected set;}
        public bool   _downloanding{get;protected set;}
        public bool   _downloadAbort{get;protected set;}

        //solveListURL
        //sURL is URL
        string iSolveListURL(string sURL, bool isTRF)
        {
            // Reads sURL/list.txt and adds one assStandard for each file entry whose XML yields a
            // standard name, recursing into folder entries. Returns null on success, on abort or
            // when a listing gives 404; otherwise it returns the exception text.
            string sListURL = sURL + "list.txt";
            string sTmpPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            WebClient client = new WebClient();
            try
            {
                client.DownloadFile(sListURL, sTmpPath);               
            }
            catch(Exception exp)
            {
                // Any failure whose text contains "404" counts as an empty folder; any other
                // failure stops the whole walk with that text.
                string msg = exp.ToString();
                //404 OK
                if (msg.Contains("404"))
                    return null;
                return msg;
            }
            //read onebyone
            string[] entries = File.ReadAllLines(sTmpPath);
            // The same temp path is reused for each XML below, so the listing is deleted once it
            // has been read.
            File.Delete(sTmpPath);

            foreach (var entry in entries)
            {
                if( true == _downloadAbort)
                    return null;
                // A file entry is also treated as a folder: entry "X.std" is looked up as sURL +
                // "X.std/X.xml".
                string subURL = sURL + entry + "/";
                int ilast = entry.LastIndexOf('.');
                // A dot after the first character marks a standard. With no dot, or a dot at
                // position 0, the entry is walked as a subfolder.
                if ( ilast > 0 )
                {
                    if ( entry == "list.txt" )
                        continue;
                    string xmlfile = subURL + entry.Substring(0, ilast) + ".xml";
                    try
                    {
                        client.DownloadFile(xmlfile, sTmpPath);                        
                    }
                    catch
                    {
                        // A standard whose XML cannot be fetched is skipped; it does not fail the
                        // walk.
                        continue;
                    }
                    string sStandName, sDateTime, sReleaseNote;
                    AssistantManager.TryOneXML(sTmpPath, out sStandName, out sDateTime, out sReleaseNote);
                    File.Delete(sTmpPath);
                    // Only an entry whose XML gives a non-empty standard name is kept.
                    if (sStandName != null && sStandName.Length > 0)
                    {
                        //OK
                        var std = new assStandard(xmlfile, sStandName, isTRF, sDateTime, sReleaseNote, true);
                        if (isTRF)
                            cloudTRFMgr.Add(std);
                        else
                            cloudAssMgr.Add(std);
                    }
                }
                else
                {
                    //recursive call
                    string subError = iSolveListURL(subURL, isTRF);
                    // The first error from a subfolder ends the walk, and entries already added
                    // stay in the lists.
                    if (subError != null)
                        return subError;
                }
            }
            return null;
        }

        /// <summary>
        /// Worker for ConnectCloudServer. It walks the assistant tree and then the TRF tree,
        /// skipping whichever list was passed as null. An error or an abort after the first walk
        /// skips the second.
        /// </summary>
        void iSolveListURLProc()
        {
            //search stand
            if (cloudAssMgr != null)
            {
                //get assistant list
                _downloadErrMsg = iSolveListURL(_sAssistantURL, false);
                if (_downloadErrMsg != null)
                {
                    _downloanding = false;
                    return;
                }
                if (true == _downloadAbort)
                {
                    _downloanding = false;
                    return;
                }
            }
            //search trf
            if (cloudTRFMgr != null)
            {
                _downloadErrMsg = iSolveListURL(_sTRFURL, true);
            }        
            // Clearing this flag is the signal pollers wait on, so it comes after _downloadErrMsg
            // has been set.
            _downloanding = false;
        }

        /// <summary>
        /// QAtest points both base URLs at the qa tree instead.
        /// </summary>
        public CloudServer(bool QAtest = false)
        {
            //qa test for URL patch
            if (QAtest)
            {
                _sAssistantURL = "http://cloudlib.example:800/qaCloudLib/Assistant/";
                _sTRFURL = "http://cloudlib.example:800/qaCloudLib/TRF/";
            }
        }

        //Set Download to abort
        public void SetAbort()
        {
            // The flag is set before the abort so pollers see it. _downloanding is cleared here
            // because an aborted worker may not reach its own assignment.
            _downloadAbort = true;
            thread.Abort();
            _downloanding = false;
        }

        //macro to list all cloud stand
        public void ConnectCloudServer(List<assStandard> assMgr, List<assStandard> trfMgr)
        {
            // Callers should not read these lists until _downloanding is false.
            cloudAssMgr = assMgr;
            cloudTRFMgr = trfMgr;
            _downloadErrMsg = null;
            _downloanding   = true;
            // All three states are reset before the start, so an earlier abort or error does not
            // carry into this run.
            _downloadAbort  = false;

            //dispatch one thread for busy waiting            
            thread = new Thread(iSolveListURLProc);
            thread.Priority = ThreadPriority.Highest;
            thread.Start();
        }

        //download assistant or TRF from cloud server
        //sURL is URL
        string iDownloadListURL(string sURL, string sLocalPath)
        {
            // Copies sURL into sLocalPath/<last URL segment>, recreating subfolders. For example,
            // .../Assistant/Foo/ with sLocalPath L fills L/Foo. A 404 on the listing returns null.
            // Unlike the listing walk, any failed file download stops everything and returns its
            // text.
            string sListURL = sURL + "list.txt";
            string sTmpPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            WebClient client = new WebClient();
            try
            {
                client.DownloadFile(sListURL, sTmpPath);
            }
            catch (Exception exp)
            {
                var msg = exp.ToString();
                //404 OK means not exist
                if (msg.Contains("404"))
                    return null;
                else
                    return msg;
            }
            //read onebyone
            string[] entries = File.ReadAllLines(sTmpPath);
            File.Delete(sTmpPath);

            //create local dir
            string[] dirList = sURL.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string myDest = Path.Combine(sLocalPath, dirList.Last());
            // A last segment such as ".." would resolve above sLocalPath, so it is refused.
            if (!IsInsideFolder(sLocalPath, myDest))
                return "Invalid folder name in " + sListURL + ": " + dirList.Last();
            try
            {
                Directory.CreateDirectory(myDest);
            }
            catch (Exception exp)
            {
                return exp.ToString();
            }
            foreach (var entry in entries)
            {
                int ilast = entry.LastIndexOf('.');
                // The same dot rule as the listing walk separates files from subfolders.
                if (ilast > 0)
                {
                    if ( entry == "list.txt")
                        continue;
                    //download file  
                    string fileURL = sURL + entry;   
                    string destFile = Path.Combine(myDest, entry);
                    // Entry names that resolve outside myDest, such as ones containing "..", are
                    // refused.
                    if (!IsInsideFolder(myDest, destFile))
                        return "Invalid file name in " + sListURL + ": " + entry;
                    try
                    {
                        client.DownloadFile(fileURL, destFile);
                    }
                    catch (Exception exp)
                    {
                        return exp.ToString();
                    }
                }
                else
                {
                    // Recursing with myDest as the base makes local nesting mirror the server.
                    string subURL = sURL + entry + "/";
                    //recursive call
                    string subError = iDownloadListURL(subURL, myDest);
                    if (subError != null)
                        return subError;
                }
            }
            return null;
        }

        //check that path lies below baseDir
        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Appending a separator makes a sibling such as C:\A\BC fail against C:\A\B, and makes
            // baseDir itself fail too. The comparison ignores case.
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        void iDownloadListURLProc(object std)
        {
            // XMLPath up to and including its last '/' is the standard's own listing URL. Its
            // files land in RscPath/Assistant/<that folder>.
            assStandard toDownload = (assStandard)std;
            int lastIdx = toDownload.XMLPath.LastIndexOf('/');
            string listURL = toDownload.XMLPath.Substring(0, lastIdx+1);
            string localPath = Path.Combine(RscManager.Get().RscPath, "Assistant");
            _downloadErrMsg = iDownloadListURL(listURL, localPath);
            // A 404 only means an empty folder below the standard's own, which must be there.
            if (_downloadErrMsg == null && !Directory.Exists(Path.Combine(localPath, toDownload.GetDirName())))
                _downloadErrMsg = listURL + "list.txt: 404 Not Found";
            // Cleared last, after any error text is set, so pollers see the final result.
            _downloanding = false;
        }

        //Main entry to download assistant
        public void DownloadCloud(assStandard cloudStd)
        {
            // Reset before the start, as in ConnectCloudServer. The standard reaches the worker as
            // the thread argument.
            _downloadErrMsg = null;
            _downloanding = true;
            _downloadAbort = false;

            //dispatch one thread for busy waiting
            thread = new Thread(iDownloadListURLProc);
            thread.Priority = ThreadPriority.Highest;
            thread.Start(cloudStd);
        }

        //Thread for check update and prompt user to download
        //1. search current version from cloud
        //2. prompt the found updates through PromptUpdate
        public delegate void PromptUpdateCallback(List<KeyValuePair<assStandard, assStandard>> updateList);
        public PromptUpdateCallback PromptUpdate;
        /// <summary>
        /// Runs synchronously, so the caller is blocked for every network request.
        /// </summary>
        public void CheckLatestVersionThread()
        {
            // Without a callback there is no one to report to, so no network work is done.
            if (PromptUpdate == null)
                return;

            _downloadErrMsg = null;
            _downloanding = true;
            _downloadAbort = false;

            // Each pair is (local standard, cloud standard).
            List<KeyValuePair<assStandard, assStandard>> updateList = new List<KeyValuePair<assStandard, assStandard>>();

            //parse assistant 
            if (AssistantManager.Get().Count > 0)
            {
                cloudAssMgr = new List<assStandard>();
                _downloadErrMsg = iSolveListURL(_sAssistantURL, false);
                if (_downloadErrMsg != null)
                    return;
                foreach (var cloudStd in cloudAssMgr )
                {
                    assStandard localStd = AssistantManager.Get().FindAssistant(cloudStd.GetDirName());
                    // Any difference in Version counts, whether the cloud copy is older or newer.
                    // Standards that exist only on the cloud are not offered.
                    if (localStd != null && localStd.Version != cloudStd.Version)
                    {
                        updateList.Add(new KeyValuePair<assStandard, assStandard>(localStd, cloudStd));
                    }
                }
            }
            //parse trf
            if (AssistantManager.Get().TRF_list != null && AssistantManager.Get().TRF_list.Count > 0)
            {
                // TRFs are matched the same way, through FindTRF and the folder name.
                cloudTRFMgr = new List<assStandard>();
                _downloadErrMsg = iSolveListURL(_sTRFURL, true);
                if (_downloadErrMsg != null)
                    return;
                foreach (var cloudTrf in cloudTRFMgr)
                {
                    assStandard localStd = AssistantManager.Get().FindTRF(cloudTrf.GetDirName());
                    if (localStd != null && localStd.Version != cloudTrf.Version)
                    {
                        updateList.Add(new KeyValuePair<assStandard, assStandard>(localStd, cloudTrf));
                    }
                }
            }
            //check and prompt
            if (updateList.Count <= 0)
                return;
            // PromptUpdate runs on whatever thread called this method.
            PromptUpdate(updateList);
        }
    }
}
