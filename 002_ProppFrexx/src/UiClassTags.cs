using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ProppFrexx
{


    #region RemoteMediaLibraryClient
    /// <summary>
    /// Client for a remote media library that speaks a text protocol over TCP. Each command is a
    /// UTF-8 string ending in PatternTerminator, and a session starts with an AUTH exchange. If
    /// host 1 cannot be reached, the client tries host 2. SendAndReceive and LibGetTrack both take
    /// locker, so only one request uses the stream at a time.
    /// </summary>
    public class RemoteMediaLibraryClient : IDisposable
    {
        #region private vars
        /// <summary>
        /// pattern terminator
        /// </summary>
        private string PatternTerminator = "[USLTsiebenhundertzwanzig]";
        /// <summary>
        /// string tag separator
        /// </summary>
        internal string STagSeparator = "[SLTvierhundertsechs]";
        /// <summary>
        /// TCP client object on network level
        /// </summary>
        private TcpClient TcpClient1 = null;
        /// <summary>
        /// NetworkStream object for reading and writing
        /// </summary>
        private NetworkStream NetStream1 = null;
        /// <summary>
        /// Client receive buffer size
        /// </summary>
        private int ClientReceiveBufferSize = 8192;
        /// <summary>
        /// Client send buffer size
        /// </summary>
        private int ClientSendBufferSize = 8192;

        private string Host1;
        private int Port1 = 8088;
        private string Host2 = string.Empty;
        private int Port2 = 8088;
        private string Password = string.Empty;
        private System.Timers.Timer timer1 = null;
        /// <summary>
        /// Set by TestForReconnect when host 1 answers again while the session is on host 2. It
        /// makes IsConnected false, so the next request drops host 2 and reconnects through
        /// Connect1. It is volatile because it is written from a Task.Run thread.
        /// </summary>
        private volatile bool Swapped;
        /// <summary>
        /// Holds DateTime.MinValue while on host 1 or disconnected. Once on host 2 it holds the
        /// connect time, and it serves both as the host 2 marker read by IsConnectedToHost2 and as
        /// the 30-minute probe throttle in SendAndReceive.
        /// </summary>
        private DateTime NextReconnect = DateTime.MinValue;
        private object locker = new object();
        #endregion

        #region public methods part
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="password"></param>
        /// <param name="host2"></param>
        /// <param name="port2"></param>
        public RemoteMediaLibraryClient(string host, int port, string password, string host2 = "", int port2 = 0)
        {
            Host1 = host;
            Port1 = port;
            Password = password;
            // An empty host2 leaves Host2 empty, and Connect2 then returns without trying.
            if (!String.IsNullOrEmpty(host2))
            {
                Host2 = host2;
            }
            // Port 0 means host 2 uses the same port as host 1.
            if (port2 != 0)
            {
                Port2 = port2;
            }
            else
            {
                Port2 = Port1;
            }
            // The timer starts enabled and fires every 20 seconds. Its handler pings, which also
            // reconnects through SendAndReceive if the link was lost.
            timer1 = new System.Timers.Timer(); 
            timer1.Elapsed += Timer1on_Elapsed;
            timer1.Interval = 20000;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Connected property
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Swapped forces false here, so callers reconnect and go back to host 1.
                return (TcpClient1 != null && TcpClient1.Connected && !Swapped);
            }
        }
        /// <summary>
        /// Private Helper function to open connection to host
        /// </summary>
        private void Connect1()
        {
            try
            {
                // The timer stays off while connecting. Here it is switched back on only after
                // AUTH answers OK.
                if (timer1 != null) { timer1.Enabled = false; }
                TcpClient1 = new TcpClient(Host1, Port1);
                // Linger is disabled, so Close returns at once without blocking on unsent data.
                TcpClient1.LingerState = new LingerOption(false, 0);
                // With Nagle off, each short command goes out immediately instead of being
                // buffered.
                TcpClient1.NoDelay = true;
                // The 30 s timeouts make a stalled Read or Write throw, and callers treat that as
                // a lost link.
                TcpClient1.ReceiveTimeout = 30000;
                TcpClient1.SendTimeout = 30000;
                if (TcpClient1.Connected)
                {
                    NetStream1 = TcpClient1.GetStream();
                    ClientReceiveBufferSize = TcpClient1.ReceiveBufferSize;
                    ClientSendBufferSize = TcpClient1.SendBufferSize;

                    if (NetStream1.CanRead && NetStream1.CanWrite)
                    {
                        // The first exchange must be AUTH with the password. Any reply other than
                        // exactly OK closes the connection.
                        if (SendAndReceiveInternal("AUTH " + Password) != "OK")
                        {
                            InitNextDisconnect();
                        }
                        else
                        {
                            // MinValue marks the session as being on host 1.
                            NextReconnect = DateTime.MinValue;
                            if (timer1 != null) { timer1.Enabled = true; }
                        }
                    }
                    else
                    {
                        InitNextDisconnect();
                    }
                }
                else
                {
                    InitNextDisconnect();
                }
            }
            catch
            {
                InitNextDisconnect();
            }

            // Every failure path above runs InitNextDisconnect, which nulls TcpClient1. A null
            // here means host 1 failed, so host 2 is tried.
            if (TcpClient1 == null)
            {
                Connect2();
            }

        }

        /// <summary>
        /// Private Helper function to open connection to host2
        /// </summary>
        private void Connect2()
        {
            // With no second host configured, the client stays disconnected.
            if (String.IsNullOrEmpty(Host2))
            {
                return;
            }

            try
            {
                if (timer1 != null)
                {
                    timer1.Enabled = false;
                }
                
                TcpClient1 = new TcpClient(Host2, Port2);
                TcpClient1.LingerState = new LingerOption(false, 0);
                TcpClient1.NoDelay = true;
                TcpClient1.ReceiveTimeout = 30000;
                TcpClient1.SendTimeout = 30000;
                if (TcpClient1.Connected)
                {
                    NetStream1 = TcpClient1.GetStream();
                    ClientReceiveBufferSize = TcpClient1.ReceiveBufferSize;
                    ClientSendBufferSize = TcpClient1.SendBufferSize;
                    if (NetStream1.CanRead && NetStream1.CanWrite)
                    {
                        if (SendAndReceiveInternal("AUTH " + Password) != "OK")
                        {
                            InitNextDisconnect();
                        }
                        else
                        {
                            // Recording the connect time marks the session as host 2 and starts
                            // the 30-minute wait before host 1 is probed.
                            NextReconnect = DateTime.Now;
                            if (timer1 != null)
                            {
                                timer1.Enabled = true;
                            }
                        }
                    }
                    else
                    {
                        InitNextDisconnect();
                    }
                }
                else
                {
                    InitNextDisconnect();
                }
            }
            catch
            {
                InitNextDisconnect();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Helper method to initiate disconnection from host
        /// </summary>
        private void InitNextDisconnect()
        {
            // Returns to a disconnected state: clears the host 2 marker and Swapped, stops the
            // timer, then closes the stream and socket. Each close step has its own try, so one
            // failure does not skip the rest. Afterwards TcpClient1 is null, which IsConnected
            // treats as not connected.
            NextReconnect = DateTime.MinValue;
            Swapped = false;
            if (timer1 != null)
            {
                timer1.Enabled = false;
            }

            if (TcpClient1 != null)
            {
                try
                {
                    if (NetStream1 != null)
                    {
                        NetStream1.Close();
                        NetStream1.Dispose();
                        NetStream1 = null;
                    }
                }
                catch
                {
                }

                try
                {
                    // Shutdown before Close ends both directions, so the peer sees the connection
                    // end.
                    TcpClient1.Client.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }

                try
                {
                    TcpClient1.Client.Close();
                    TcpClient1.Client.Dispose();
                }
                catch
                {
                }

                try
                {
                    TcpClient1.Close();
                    TcpClient1.Dispose();
                }
                catch
                {
                }
                TcpClient1 = null;
                NetStream1 = null;
            }
        }

        #endregion Helpers

        #region public commands
        /// <summary>
        /// Checks whether the host answers
        /// </summary>
        public bool Ping()
        {
            // Any reply other than exactly OK counts as no answer, including the empty string from
            // a failed exchange.
            return SendAndReceive("PING", string.Empty) == "OK";
        }

        public int GetTrackCount(string mediaLib)
        {
            int count = 0;
            string response = SendAndReceive("LIB_GET_TRACK_COUNT", mediaLib);
            if (!String.IsNullOrEmpty(response))
            {
                // A reply that is not a number leaves count at 0, the same as no reply.
                int.TryParse(response, out count);
            }
            return count;
        }

        public string GetInfo(string mediaLib)
        {
            return SendAndReceive("LIB_GET_INFO", mediaLib);
        }

        public string GetTrack(string mediaLib, int idx)
        {
            // Parameters are joined with ';'. The index uses the invariant culture, so it is sent
            // as plain digits.
            return SendAndReceive("LIB_GET_TRACK_IDX", mediaLib + ";" + idx.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public string GetTrackRandom(string mediaLib, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null)
        {
            string command = GetRandomCommand(randomMode);
            if (!targetDuration.HasValue)
            {
                return SendAndReceive(command, mediaLib);
            }
            // The duration uses the default TimeSpan format, e.g. "lib;00:03:30" for three and a
            // half minutes.
            return SendAndReceive(command, string.Format("{0};{1}", mediaLib, targetDuration.Value));
        }

        public string GetTrackRandom(string mediaLib, string filter, MediaLibraryGetRandomMode randomMode = MediaLibraryGetRandomMode.Random, TimeSpan? targetDuration = null)
        {
            string command = GetRandomCommand(randomMode);
            if (!targetDuration.HasValue)
            {
                return SendAndReceive(command, string.Format("{0};{1}", mediaLib, filter));
            }
            // With a duration, the filter comes last: lib;duration;filter.
            return SendAndReceive(command, string.Format("{0};{1};{2}", mediaLib, targetDuration.Value, filter));
        }

        public string GetTrackSequential(string mediaLib)
        {
            return SendAndReceive("LIB_GET_TRACK_SEQUENTIAL", mediaLib);
        }

        public string GetTrackSequential(string mediaLib, string filter)
        {
            return SendAndReceive("LIB_GET_TRACK_SEQUENTIAL", mediaLib + ";" + filter);
        }

        public void ResetTrackPointer(string mediaLib)
        {
            SendAndReceive("LIB_RESET_TRACK_POINTER", mediaLib);
        }

        public string FindTrackByGUID(Guid guid)
        {
            // The GUID is sent in the braces format ("B").
            return SendAndReceive("FIND_TRACK_BY_GUID", guid.ToString("B"));
        }

        public string FindTrackByFileName(string fileName)
        {
            return SendAndReceive("FIND_TRACK_BY_FILENAME", fileName);
        }

        public bool FindInit(string filter, bool searchInFileNames = true)
        {
            string command = searchInFileNames ? "FIND_INIT" : "FIND_INIT_TAGS";
            return SendAndReceive(command, filter) == "OK";
        }

        public string FindNext(string mediaLib, string filter, bool searchInFileNames = true)
        {
            string command = searchInFileNames ? "FIND_NEXT" : "FIND_NEXT_TAGS";
            // An empty filter sends the library name alone, without a trailing ';'.
            if (String.IsNullOrEmpty(filter))
            {
                return SendAndReceive(command, mediaLib);
            }
            return SendAndReceive(command, mediaLib + ";" + filter);
        }

        private string GetRandomCommand(MediaLibraryGetRandomMode randomMode)
        {
            // Any mode other than these two maps to the plain random command.
            if (randomMode == MediaLibraryGetRandomMode.LeastTimesPlayed)
            {
                return "LIB_GET_TRACK_RANDOM_LTP";
            }
            if (randomMode == MediaLibraryGetRandomMode.LeastRecentlyPlayed)
            {
                return "LIB_GET_TRACK_RANDOM_LRP";
            }
            return "LIB_GET_TRACK_RANDOM";
        }
        #endregion public commands

        #region internal methods
        internal void LibAddEntry(string mediaLib, MediaEntryRemote entry, bool getFilterData = false)
        {
            string fileName = entry._origRemoteFilename;
            // A non-empty GUID takes precedence over the remote file name as the key.
            if (entry.GUID != Guid.Empty)
            {
                fileName = entry.GUID.ToString("B");
            }

            if (!String.IsNullOrEmpty(mediaLib) && !String.IsNullOrEmpty(fileName))
            {
                // bool.ToString sends True or False.
                SendAndReceive("LIB_ADD_ENTRY", mediaLib + ";" + fileName + ";" + getFilterData.ToString());
            }
        }
        internal EntryStatistics GetEntryStatistics(string mediaLib, DateTime startADate, bool updateQueueAge = false)
        {
            EntryStatistics result = null;
            if (!String.IsNullOrEmpty(mediaLib))
            {
                string response = SendAndReceive("LIB_GET_STATISTICS", mediaLib + ";" + startADate.ToString("s") + ";" + updateQueueAge.ToString());
                // The expected reply is count|date, with the date part optional. An empty reply or
                // one starting with ERROR gives null.
                if (!String.IsNullOrEmpty(response) && !response.StartsWith("ERROR"))
                {
                    // A count of 2 splits only at the first '|', e.g. "12|<date>" yields 12 and
                    // the date text.
                    string[] tokens = response.Split(new char[] { '|' }, 2);
                    int randomTracksCount = 0;
                    // A count that cannot be parsed becomes 0.
                    int.TryParse(tokens[0].Trim(), out randomTracksCount);
                    if (tokens.Length > 1)
                    {
                        try
                        {
                            // RoundtripKind keeps the kind the text states (Z gives Utc). If
                            // parsing fails, the date passed in is kept.
                            startADate = DateTime.Parse(tokens[1].Trim(), null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        catch
                        {
                        }
                    }
                    result = new EntryStatistics(randomTracksCount, startADate);
                }
            }
            return result;
        }
        internal void LibInitStats(string mediaLib)
        {
            if (!String.IsNullOrEmpty(mediaLib))
            {
                SendAndReceive("LIB_INIT_STATS", mediaLib);
            }
        }

        internal EntryStatistics GetLibraryFilterStatistics(string mediaLib)
        {
            EntryStatistics result = null;
            if (!String.IsNullOrEmpty(mediaLib))
            {
                string response = SendAndReceive("LIB_GET_FILTER_STATISTICS", mediaLib);
                if (!String.IsNullOrEmpty(response) && !response.StartsWith("ERROR"))
                {
                    string[] tokens = response.Split(new char[] { '|' }, 2);
                    int randomTracksCount = 0;
                    int.TryParse(tokens[0].Trim(), out randomTracksCount);
                    // Without a date in the reply, the statistics carry DateTime.MinValue.
                    DateTime startADate = DateTime.MinValue;
                    if (tokens.Length > 1)
                    {
                        try
                        {
                            startADate = DateTime.Parse(tokens[1].Trim(), null, System.Globalization.DateTimeStyles.RoundtripKind);
                        }
                        catch
                        {
                        }
                    }
                    result = new EntryStatistics(randomTracksCount, startADate);
                }
            }
            return result;
        }
        internal MediaEntry LibGetTrack(string mediaLib, MediaEntryRemote remoteMediaEntry)
        {
            string fileName = remoteMediaEntry._origRemoteFilename;
            if (remoteMediaEntry.GUID != Guid.Empty)
            {
                fileName = remoteMediaEntry.GUID.ToString("B");
            }

            // The lock covers the whole if statement, so the check, the reconnect and the transfer
            // run as one unit against other requests.
            lock (locker)
            if (!String.IsNullOrEmpty(mediaLib) && !String.IsNullOrEmpty(fileName))
            {
                // A lost or swapped connection is torn down and rebuilt, host 1 first.
                if (!IsConnected)
                {
                    InitNextDisconnect();
                    Connect1();
                }

                if (IsConnected)
                {
                    bool result = false;
                    var entry = LibGetTrackInternal(mediaLib, fileName, out result);
                    
                    // The request is retried once, and only when no entry came back and sendError
                    // is set. A cancel after files arrived leaves sendError false, so it is not
                    // retried.
                    if (entry == null && result)
                    {
                        // shutdown the connection and retry
                        InitNextDisconnect();
                        Connect1();
                        if (IsConnected)
                        {
                            entry = LibGetTrackInternal(mediaLib, fileName, out result);
                        }
                    }
                    return entry;
                }
            }
            return null;
        }
        #endregion internal methods

        #region internal helpers
        /// <summary>
        /// Requests a track's files. The server streams records separated by STagSeparator:
        /// FILENAME_A: starts a new local file, FILE_DATA_A: carries base64 data for it, and a
        /// chunk ending in OK plus PatternTerminator ends the transfer. The first file received
        /// becomes the returned entry. The ping timer is stopped for the transfer and restarted
        /// only if it was running.
        /// </summary>
        private MediaEntry LibGetTrackInternal(string mediaLib, string fileName, out bool sendError)
        {
            Waiting frmWaiting = null;

            bool sendTimer = false;
            if (timer1 != null)
            {
                sendTimer = timer1.Enabled;
                timer1.Stop();
            }

            sendError = false;
            DateTime start = DateTime.Now;
            // A cancellable waiting window appears only after two seconds, so short transfers show
            // nothing.
            TimeSpan ts = TimeSpan.FromSeconds(2d);
            if (SendCommandInternal("LIB_GET_TRACK;" + GlobalVars.GetMachineName() + ";" + mediaLib + ";" + fileName))
            {
                MediaEntry result = null;
                byte[] Buffer = new byte[ClientReceiveBufferSize];
                List<string> lFilenames = new List<string>();
                List<string> lCmds = null;
                string lastCmd = null;
                FileStream outFile = null;

                long ReceiveSize = 0;
                long loops = 1;
                
                while (true)
                {
                    if (frmWaiting == null)
                    {
                        if (DateTime.Now - start > ts)
                        {
                            // When called off the UI thread, the window is created through
                            // GV_ProgressBar's thread.
                            if (GlobalVars.GV_ProgressBar.InvokeRequired)
                            {
                                GlobalVars.GV_ProgressBar.Invoke((MethodInvoker)(() =>
                                {
                                    frmWaiting = new Waiting("", "", true);
                                    frmWaiting.Show();
                                }));
                            }
                            else
                            {
                                frmWaiting = new Waiting("", "", true);
                                frmWaiting.Show();
                            }
                        }
                    }
                    if (frmWaiting != null)
                    {
                        if (frmWaiting._cancelled)
                        {
                            InitNextDisconnect();
                            break;
                        }
                        else
                        {
                            // The progress text refreshes every 30 reads and shows whole KB, e.g.
                            // 204800 bytes shows "200 KB!!!".
                            if (loops % 30 == 0)
                            {
                                frmWaiting.SetMessageText(string.Format("{0} KB!!!", ReceiveSize / 1024));
                            }
                        }
                    }
                    try
                    {
                        loops++;
                        // Read blocks up to ReceiveTimeout. A timeout throws and ends the transfer
                        // with sendError set.
                        int rCount = NetStream1.Read(Buffer, 0, ClientReceiveBufferSize);
                        if (rCount > 0)
                        {
                            lCmds = new List<string>();
                            bool nexit = false;
                            string sBuffer = Encoding.UTF8.GetString(Buffer, 0, rCount);
                            // A record split across reads was kept in lastCmd and is joined to the
                            // front of this chunk.
                            if (!String.IsNullOrEmpty(lastCmd))
                            {
                                sBuffer = lastCmd + sBuffer;
                                lastCmd = null;
                            }

                            if (sBuffer.EndsWith("OK" + PatternTerminator))
                            {
                                sBuffer = sBuffer.Remove(sBuffer.Length - 6);
                                nexit = true;
                            }

                            // Only pieces followed by a separator are complete records. The last
                            // piece is carried over to the next read.
                            string[] tokens = sBuffer.Split(new string[] { STagSeparator }, StringSplitOptions.None);
                            if (tokens != null && tokens.Length > 0)
                            {
                                if (tokens.Length == 1)
                                {
                                    // No separator yet, so the whole chunk waits for more data.
                                    lastCmd = sBuffer;
                                }
                                else
                                {
                                    for (int ii = 0; ii < tokens.Length - 1; ii++)
                                    {
                                        // Adjacent separators produce empty pieces, which are
                                        // skipped.
                                        if (!string.IsNullOrEmpty(tokens[ii]))
                                        {
                                            lCmds.Add(tokens[ii]);
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(tokens[tokens.Length - 1]))
                                    {
                                        if (!tokens[tokens.Length - 1].EndsWith(STagSeparator))
                                        {
                                            lastCmd = tokens[tokens.Length - 1];
                                        }
                                        else
                                        {
                                            lCmds.Add(tokens[tokens.Length - 1]);
                                        }
                                    }
                                }
                            }
                     
                            if (lCmds.Count > 0)
                            {
                                foreach (string aCmd in lCmds)
                                {
                                    if (aCmd.StartsWith("FILENAME_A:"))
                                    {
                                        // A new file name closes the previous file first.
                                        OutFile_Close(outFile);
                                        outFile = null;
                                        // 11 is the length of "FILENAME_A:", and 12 below is the
                                        // length of "FILE_DATA_A:".
                                        outFile = OutFile_Open(aCmd.Substring(11), lFilenames);
                                        if (outFile != null)
                                        {
                                            // Name is the full path. The first entry is the main
                                            // track file, and the ancillary file names derive from
                                            // it.
                                            lFilenames.Add(outFile.Name);
                                        }
                                    }
                                    else if (aCmd.StartsWith("FILE_DATA_A:"))
                                    {
                                        if (outFile != null)
                                        {
                                            ReceiveSize += OutFile_WriteDataBase64(outFile, aCmd.Substring(12));
                                        }
                                        else
                                        {
                                            // Data with no open file sets sendError. This break
                                            // leaves only the record loop, and reading goes on
                                            // until the end marker.
                                            sendError = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (nexit)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // A read of 0 bytes means the server closed the connection.
                            sendError = true;
                            InitNextDisconnect();
                            break;
                        }
                    }
                    catch
                    {
                        sendError = true;
                        InitNextDisconnect();
                        break;
                    }
                }
                OutFile_Close(outFile);
                outFile = null;

                // If no file was received at all, the call counts as failed, which lets
                // LibGetTrack retry.
                if (lFilenames.Count > 0)
                {
                    result = new MediaEntry(lFilenames[0], String.Empty, TimeSpan.Zero);
                }
                else
                {
                    sendError = true;
                }

                if (frmWaiting != null)
                {
                    // After a cancel, the partial files are deleted and no entry is returned.
                    if (frmWaiting._cancelled)
                    {
                        result = null;
                        foreach (string filename in lFilenames)
                        {
                            try
                            {
                                if (File.Exists(filename))
                                {
                                    File.Delete(filename);
                                }
                            }
                            catch { }
                        }
                        lFilenames.Clear();
                    }
                    try
                    {
                        // The window is closed on the thread that created it.
                        if (GlobalVars.GV_ProgressBar.InvokeRequired)
                        {
                            GlobalVars.GV_ProgressBar.Invoke((MethodInvoker)(() =>
                            {
                                frmWaiting.Close();
                                frmWaiting.Dispose();
                            }));
                        }
                        else
                        {
                            frmWaiting.Close();
                            frmWaiting.Dispose();
                        }
                    }
                    catch { }
                }
                // The timer is restarted only if it was running before the transfer.
                if (sendTimer && timer1 != null)
                {
                    timer1.Start();
                }
                return result;
            }
            else
            {
                sendError = true;
            }

            if (frmWaiting != null)
            {
                try
                {
                    frmWaiting.Close();
                    frmWaiting.Dispose();
                }
                catch { }
            }
            if (sendTimer && timer1 != null)
            {
                timer1.Start();
            }
            return null;
        }


        /// <summary>
        /// Create an output file for a received Track
        /// </summary>
        /// <param name="file">The file name from server</param>
        /// <param name="lFilenames">List of files for one track</param>
        /// <returns></returns>
        private FileStream OutFile_Open(string file, List<string> lFilenames)
        {
            FileStream outFile = null;
            // Any failure, such as a missing temp folder, returns null and opens no file.
            try
            {
                string ext = Path.GetExtension(file);

                string dest = null;
                if (lFilenames.Count == 0)
                {
                    // The first file of a track goes into RemoteLib_TmpPath under the name part of
                    // the server path.
                    dest = Path.Combine(GlobalVars.GV_Settings.RemoteLib_TmpPath, Path.GetFileName(file));
                }
                else
                {
                    // ancillary files
                    if (ext == ".dat")
                    {
                        dest = lFilenames[0] + ".dat";
                    }
                    else if (ext == ".datjson")
                    {
                        dest = Path.ChangeExtension(lFilenames[0], ext);
                    }
                }

                if (!string.IsNullOrEmpty(dest))
                {
                    outFile = File.OpenWrite(dest);
                }
            }
            catch
            {
            }
            return outFile;
        }

        private int OutFile_WriteDataBase64(FileStream outFile, string fileData)
        {
            int result = 0;
            // Returns the number of decoded bytes, e.g. "QUJD" gives 3. Empty input or invalid
            // base64 gives 0.
            if (outFile == null || String.IsNullOrEmpty(fileData))
            {
                return result;
            }

            try
            {
                byte[] bytes = Convert.FromBase64String(fileData);
                result = bytes.Length;
                outFile.Write(bytes, 0, result);
            }
            catch
            {
            }
            return result;
        }
        private void OutFile_Close(FileStream outFile)
        {
            if (outFile != null)
            {
                try
                {
                    outFile.Flush();
                    outFile.Close();
                    outFile.Dispose();
                }
                catch
                {
                }
            }
        }
        private void Timer1on_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Dispose sets timer1 to null, so an Elapsed event that is already queued does
            // nothing.
            if (timer1 == null)
            {
                return;
            }
            
            // This runs on a thread-pool thread. Ping waits for locker and reconnects if needed.
            Ping();
        }
        /// <summary>
        /// Sends a command with its parameter and returns the response
        /// </summary>
        public string SendAndReceive(string command, string param)
        {
            // Disconnected or swapped sessions reconnect before sending. An empty reply is taken
            // as a dead link, so the client reconnects once and resends. The finally block
            // re-enables the timer even after a failed connect, so pings keep retrying.
            lock (locker)
            {
                if (timer1 != null)
                {
                    timer1.Enabled = false;
                }

                string response = string.Empty;
                try
                {
                    if (!IsConnected)
                    {
                        InitNextDisconnect();
                        Connect1();
                    }

                    if (IsConnected)
                    {
                        // The wire form is command;param, e.g. "PING;" for Ping.
                        response = SendAndReceiveInternal(command + ";" + param);
                        if (response == string.Empty)
                        {
                            InitNextDisconnect();
                            Connect1();
                            if (IsConnected)
                            {
                                response = SendAndReceiveInternal(command + ";" + param);
                            }
                        }
                        else
                        {
                            // Only while on host 2, a background probe checks at most once per 30
                            // minutes whether host 1 answers. NextReconnect is moved first, so
                            // later requests do not start another probe.
                            if (NextReconnect != DateTime.MinValue)
                            {
                                if ((DateTime.Now - NextReconnect).TotalMinutes > 30)
                                {
                                    NextReconnect = DateTime.Now;
                                    Task.Run(() => { TestForReconnect(); });
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (timer1 != null)
                    {
                        timer1.Enabled = true;
                    }
                }
                return response;
            }
        }
        #endregion internal helpers

        #region private helpers
        /// <summary>
        /// Sends a command to the host and receives a response from the host.
        /// </summary>
        /// <param name="command">The command to be sent</param>
        /// <returns>The response from the server</returns>
        private string SendAndReceiveInternal(string command)
        {
            // Returns empty when the send fails or no complete reply arrives.
            string response = null;
            try
            {
                if (SendCommandInternal(command))
                {
                    response = ReceiveResponseInternal();
                }
                else
                {
                    response = string.Empty;
                }
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Sends a command to the host.
        /// </summary>
        /// <param name="command">The command to send</param>
        /// <returns>Success=true, Failure=False</returns>
        private bool SendCommandInternal(string command)
        {
            if (NetStream1 == null)
            {
                return false;
            }

            bool result = false;

            // Every command gets an ending. A command that already ends in STagSeparator gets
            // another STagSeparator instead of the terminator.
            if (!command.EndsWith(PatternTerminator))
            {
                if (!command.EndsWith(STagSeparator))
                {
                    command += PatternTerminator;
                }
                else
                {
                    command += STagSeparator;
                }
            }

            try
            {
                // The whole command is written in one call, which blocks up to SendTimeout.
                byte[] byCmd = Encoding.UTF8.GetBytes(command);
                NetStream1.Write(byCmd, 0, byCmd.Length);
                result = true;
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Receives a response from the host.
        /// </summary>
        /// <returns>The response from the host</returns>
        private string ReceiveResponseInternal()
        {
            if (NetStream1 == null)
            {
                return string.Empty;
            }

            byte[] Buffer = new byte[ClientReceiveBufferSize];
            // Incoming message may be larger than the buffer size. 
            StringBuilder completeMessage = new StringBuilder();

            while (true)
            {
                try
                {
                    int rCount = NetStream1.Read(Buffer, 0, ClientReceiveBufferSize);
                    if (rCount > 0)
                    {
                        string sBuffer = Encoding.UTF8.GetString(Buffer, 0, rCount);
                        completeMessage.Append(sBuffer);
                        // The reply is complete once a chunk ends with PatternTerminator. Until
                        // then, chunks keep accumulating.
                        if (sBuffer.EndsWith(PatternTerminator))
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                catch
                {
                    return string.Empty;
                }
            }
            // Every terminator occurrence is removed and whitespace is trimmed, so OK followed by
            // the terminator returns "OK".
            return completeMessage.ToString().Replace(PatternTerminator, string.Empty).Trim();
        }

        #endregion private helpers



        #region IDisposable members
        /// <summary>
        /// Disposes the SocketComm object
        /// </summary>
        public void Dispose()
        {
            // After Dispose, timer1 stays null, so no later connect or request restarts the pings.
            if (timer1 != null)
            {
                timer1.Enabled = false;
                timer1.Dispose();
                timer1 = null;
            }
            InitNextDisconnect();
        }
        #endregion

        /// <summary>
        /// Probes host 1 with a throwaway connection that is closed at once. Swapped is set only if
        /// the session is still on host 2 and the probe connected, which makes the next request
        /// switch back to host 1.
        /// </summary>
        private void TestForReconnect()
        {
            try
            {
                bool b = false;
                try
                {
                    using (TcpClient client = new TcpClient(Host1, Port1))
                    {
                        if (client.Connected)
                        {
                            b = true;
                        }
                        client.Close();
                    }
                }
                catch
                {
                }
                if (IsConnectedToHost2 & b)
                {
                    Swapped = true;
                }
            }
            catch
            {
            }
        }

        public bool IsConnectedToHost2
        {
            get
            {
                // True only while connected and NextReconnect holds a host 2 connect time.
                return (IsConnected && NextReconnect != DateTime.MinValue);
            }
        }
    }
    #endregion

}
