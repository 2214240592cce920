/*
 * Holds the Explorer form's small helper classes, each carrying the state one deferred action
 * needs, such as the owning form, a tree node, a file or a drop payload, together with the method
 * that performs it. Several do slow work like fetching a picture or downloading an image and then
 * hand the result to the form through BeginInvoke, so the control update runs on the thread that
 * owns the form. The two filter handlers at the end count substitute-filter events in fV5,
 * resetting it to zero on reset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Net;
using DevExpress.Data;
using System.Timers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Text.RegularExpressions;
using Un4seen.Bass.AddOn.Tags;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace ProppFrexx
{
    public partial class Explorer : XtraForm, INodeTagMediaEntry
    {
        /// <summary>
        /// Bundles a node list with seven flags whose meaning is set by the code that fills and
        /// reads them.
        /// </summary>
        private class NodeTaskArgs
        {
            public List<TreeListNode> Nodes;

            public bool Option1;

            public bool Option2;

            public bool Option3;

            public bool Option4;

            public bool Option5;

            public bool Option6;

            public bool Option7;

            public NodeTaskArgs()
            {
                Ek.YJ.TnqDxz();
            }
        }

        /// <summary>
        /// Same shape as NodeTaskArgs, with four flags.
        /// </summary>
        private class NodeTaskOptions
        {
            public List<TreeListNode> Nodes;

            public bool Option1;

            public bool Option2;

            public bool Option3;

            public bool Option4;

            public NodeTaskOptions()
            {
                Ek.YJ.TnqDxz();
            }
        }

        /// <summary>
        /// Seven static selector slots, null until assigned, and seven identical methods on the
        /// single Instance; each returns the token's Value when it is a string and null otherwise,
        /// for example for a boxed number.
        /// </summary>
        [Serializable]
        private sealed class TokenValueSelectors
        {
            public static readonly TokenValueSelectors Instance;

            public static Func<TokenEditToken, string> Selector1;

            public static Func<TokenEditToken, string> Selector2;

            public static Func<TokenEditToken, string> Selector3;

            public static Func<TokenEditToken, string> Selector4;

            public static Func<TokenEditToken, string> Selector5;

            public static Func<TokenEditToken, string> Selector6;

            public static Func<TokenEditToken, string> Selector7;

            static TokenValueSelectors()
            {
                Ek.YJ.TnqDxz();
                Instance = new TokenValueSelectors();
            }

            public TokenValueSelectors()
            {
                Ek.YJ.TnqDxz();
            }

            internal string GetTokenText1(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText2(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText3(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText4(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText5(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText6(TokenEditToken x)
            {
                return x.Value as string;
            }

            internal string GetTokenText7(TokenEditToken x)
            {
                return x.Value as string;
            }
        }

        private sealed class ParentFolderRefreshState
        {
            public IAsyncResult AsyncResult;

            public Explorer Owner;

            public ParentFolderRefreshState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Reads the directory from the completed call's AsyncState and refreshes the tree node
            /// of its parent, so a state of C:\Music\New refreshes the node for C:\Music; a state
            /// that is not a DirectoryInfo, or a parent not found in the tree, leaves everything
            /// unchanged.
            /// </summary>
            internal void RefreshParentFolder()
            {
                DirectoryInfo directoryInfo = AsyncResult.AsyncState as DirectoryInfo;
                if (directoryInfo != null)
                {
                    TreeListNode treeListNode = Owner.FindNodeByPath(null, Path.GetDirectoryName(directoryInfo.FullName));
                    if (treeListNode != null)
                    {
                        Owner.RefreshFolder(treeListNode);
                    }
                }
            }
        }

        private sealed class PlaylistTagUpdateState
        {
            public Explorer Owner;

            public TreeListNode Node;

            public PlaylistTagUpdateState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Forwards the captured node to the owner's UpdatePlaylistTAGs.
            /// </summary>
            internal void UpdatePlaylistTags()
            {
                Owner.UpdatePlaylistTAGs(Node);
            }
        }

        /// <summary>
        /// Captures one node so that checking it is available as a parameterless method;
        /// NodeCheckState2 to 4 repeat the same behaviour.
        /// </summary>
        private sealed class NodeCheckState1
        {
            public TreeListNode Node;

            public NodeCheckState1()
            {
                Ek.YJ.TnqDxz();
            }

            internal void CheckNode()
            {
                Node.Checked = true;
            }
        }

        private sealed class NodeCheckState2
        {
            public TreeListNode Node;

            public NodeCheckState2()
            {
                Ek.YJ.TnqDxz();
            }

            internal void CheckNode()
            {
                Node.Checked = true;
            }
        }

        private sealed class NodeCheckState3
        {
            public TreeListNode Node;

            public NodeCheckState3()
            {
                Ek.YJ.TnqDxz();
            }

            internal void CheckNode()
            {
                Node.Checked = true;
            }
        }

        private sealed class NodeCheckState4
        {
            public TreeListNode Node;

            public NodeCheckState4()
            {
                Ek.YJ.TnqDxz();
            }

            internal void CheckNode()
            {
                Node.Checked = true;
            }
        }

        private sealed class FolderLoadState
        {
            public Explorer Owner;

            public TreeListNode Node;

            public FolderLoadState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Reading Control.Handle creates the window handle if it does not exist yet; any
            /// exception from that read is ignored.
            /// </summary>
            internal void EnsureHandle()
            {
                try
                {
                    _ = Owner.Handle;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Signature for reading a directory's entries into one FileSystemInfo array.
        /// </summary>
        private delegate FileSystemInfo[] ReadDirectoryDelegate(DirectoryInfo dInfo);

        private sealed class FolderContentState
        {
            public FileSystemInfo[] Items;

            public FolderLoadState Folder;

            public FolderContentState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Passes the node from the shared FolderLoadState and the read entries to the owner's
            /// HFH.
            /// </summary>
            internal void ApplyItems()
            {
                Folder.Owner.HFH(Folder.Node, Items);
            }
        }

        private sealed class PictureLoadState
        {
            public MediaEntry Entry;

            public Explorer Owner;

            public PictureLoadState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Loads the entry's picture and shows it in hpK; with no picture nothing changes. Off
            /// the owner's thread the update is queued through BeginInvoke, whose failures are
            /// ignored; on its thread the image is set directly, but only when the handle exists.
            /// Because InvokeRequired reports false while no handle exists, a picture loaded before
            /// the form has a handle is dropped.
            /// </summary>
            internal void LoadPicture()
            {
                PictureApplyState pictureState = new PictureApplyState();
                pictureState.Parent = this;
                pictureState.Picture = Entry.GetPicture();
                if (pictureState.Picture != null)
                {
                    if (Owner.InvokeRequired)
                    {
                        try
                        {
                            Owner.BeginInvoke(new MethodInvoker(pictureState.ApplyPicture));
                        }
                        catch
                        {
                        }
                    }
                    else if (Owner.IsHandleCreated)
                    {
                        Owner.hpK.Image = pictureState.Picture.PictureImage;
                    }
                }
            }
        }

        private sealed class PictureApplyState
        {
            public TagPicture Picture;

            public PictureLoadState Parent;

            public PictureApplyState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Runs on the owner's thread after the BeginInvoke in PictureLoadState.
            /// </summary>
            internal void ApplyPicture()
            {
                Parent.Owner.hpK.Image = Picture.PictureImage;
            }
        }

        private sealed class ImageDropState
        {
            public DragEventArgs DragArgs;

            public Explorer Owner;

            public ImageDropState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Reads the drop data in the format named by AO.ON.bbQ and captures two integers from
            /// it as start and end offsets; for example 100 and 250 select the 150 characters from
            /// offset 100, and a further regex takes the request address from that slice.
            /// </summary>
            internal void LoadHtmlImage()
            {
                // Any failure, from a missing format or a bad offset to a network or image error,
                // is swallowed, and the drop then changes nothing.
                try
                {
                    string s = (string)DragArgs.Data.GetData(AO.ON.bbQ(227194));
                    int num = int.Parse(Regex.Match(s, AO.ON.bbQ(297536), RegexOptions.Multiline).Groups[1].Value);
                    int num2 = int.Parse(Regex.Match(s, AO.ON.bbQ(297580), RegexOptions.Multiline).Groups[1].Value);
                    string text = Regex.Match(s.Substring(num, num2 - num), AO.ON.bbQ(297620), RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
                    // When the upper-cased address lacks the first marker, a match from the whole
                    // payload replaces its first character; when it lacks only the second marker,
                    // a different match does.
                    if (text.ToUpper().IndexOf(AO.ON.bbQ(297678)) < 0)
                    {
                        text = Regex.Match(s, AO.ON.bbQ(297696), RegexOptions.IgnoreCase).Groups[0].Value + text.Substring(1);
                    }
                    else if (text.ToUpper().IndexOf(AO.ON.bbQ(297722)) < 0)
                    {
                        text = Regex.Match(s, AO.ON.bbQ(297742), RegexOptions.IgnoreCase).Groups[0].Value + text.Substring(1);
                    }
                    using (WebResponse webResponse = WebRequest.Create(text).GetResponse())
                    {
                        using (Stream stream = webResponse.GetResponseStream())
                        {
                            HtmlImageState imageState = new HtmlImageState();
                            imageState.Parent = this;
                            // Image.FromStream needs its stream open for the image's lifetime, so
                            // the buffer is rewound to 0 and not disposed here.
                            MemoryStream memoryStream = new MemoryStream();
                            stream.CopyTo(memoryStream);
                            memoryStream.Position = 0;
                            imageState.Image = Image.FromStream(memoryStream);
                            if (imageState.Image != null)
                            {
                                Owner.BeginInvoke(new MethodInvoker(imageState.ApplyImage));
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Uses the dropped Unicode text, with conversion allowed, directly as the request
            /// address, then follows the same download, buffer and BeginInvoke steps as
            /// LoadHtmlImage; every failure is swallowed.
            /// </summary>
            internal void LoadUrlImage()
            {
                try
                {
                    using (WebResponse webResponse = WebRequest.Create(DragArgs.Data.GetData(DataFormats.UnicodeText, true) as string).GetResponse())
                    {
                        using (Stream stream = webResponse.GetResponseStream())
                        {
                            UrlImageState imageState = new UrlImageState();
                            imageState.Parent = this;
                            MemoryStream memoryStream = new MemoryStream();
                            stream.CopyTo(memoryStream);
                            memoryStream.Position = 0;
                            imageState.Image = Image.FromStream(memoryStream);
                            if (imageState.Image != null)
                            {
                                Owner.BeginInvoke(new MethodInvoker(imageState.ApplyImage));
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private sealed class HtmlImageState
        {
            public Image Image;

            public ImageDropState Parent;

            public HtmlImageState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Sets the downloaded image on hpK before calling the owner's cFr;
            /// UrlImageState.ApplyImage does the same.
            /// </summary>
            internal void ApplyImage()
            {
                Parent.Owner.hpK.Image = Image;
                Parent.Owner.cFr();
            }
        }

        private sealed class UrlImageState
        {
            public Image Image;

            public ImageDropState Parent;

            public UrlImageState()
            {
                Ek.YJ.TnqDxz();
            }

            internal void ApplyImage()
            {
                Parent.Owner.hpK.Image = Image;
                Parent.Owner.cFr();
            }
        }

        private sealed class CheckedNodesState
        {
            public Explorer Owner;

            public List<TreeListNode> Nodes;

            public MethodInvoker ApplyHandler;

            public CheckedNodesState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Calls the owner's sFP on the current thread and then queues ApplyNodes through
            /// BeginInvoke, creating its delegate once and caching it in ApplyHandler for later
            /// runs; an exception from either step is swallowed, and ApplyNodes is not queued if
            /// sFP threw.
            /// </summary>
            internal void Run()
            {
                try
                {
                    Owner.sFP();
                    Owner.BeginInvoke(ApplyHandler ?? (ApplyHandler = ApplyNodes));
                }
                catch
                {
                }
            }

            /// <summary>
            /// Nodes is read when this runs on the owner's thread, so it must be set by then.
            /// </summary>
            internal void ApplyNodes()
            {
                Owner.OFv(Nodes);
            }
        }

        /// <summary>
        /// Result holder for CopyFolderWorker: Success stays false unless the copy and the library
        /// update both finish.
        /// </summary>
        private sealed class CopyFolderState
        {
            public bool Success;

            public string TargetPath;

            public MediaLibrary Library;

            public CopyFolderState()
            {
                Ek.YJ.TnqDxz();
            }
        }

        private sealed class CopyFolderWorker
        {
            public DirectoryInfo Source;

            public CopyFolderState State;

            public CopyFolderWorker()
            {
                Ek.YJ.TnqDxz();
            }

            internal void CopyFolder()
            {
                try
                {
                    // Touching FullName first means a null Source fails here inside the try,
                    // leaving Success false.
                    _ = Source.FullName;
                    DirectoryInfo dInfo = new DirectoryInfo(State.TargetPath);
                    // Copies recursively, with the main-form busy state handled by
                    // CopyDirectoryHelper; files already copied remain if a later step throws.
                    CopyDirectoryHelper copyDirectoryHelper = new CopyDirectoryHelper(Source, dInfo, recursive: true);
                    copyDirectoryHelper.Run();
                    // IsModified is set before AddFiles, so it stays true even when adding the
                    // copied folder throws.
                    State.Library.IsModified = true;
                    State.Library.AddFiles(new string[1]
                    {
                    dInfo.FullName
                    }, false, true);
                    State.Success = true;
                }
                catch
                {
                }
            }
        }

        private sealed class FileTransferState
        {
            public FileInfo File;

            public string Target;

            public Explorer Owner;

            public FileTransferState()
            {
                Ek.YJ.TnqDxz();
            }

            internal void Run()
            {
                // Passes the file's full path and the target to the owner's jn8.
                Owner.jn8(File.FullName, Target);
            }
        }

        private sealed class FileFolderRefreshState
        {
            public Explorer Owner;

            public string FilePath;

            public FileFolderRefreshState()
            {
                Ek.YJ.TnqDxz();
            }

            /// <summary>
            /// Refreshes the tree node of the folder holding FilePath, so C:\Music\a.mp3 refreshes
            /// C:\Music; nothing happens when that folder has no node.
            /// </summary>
            internal void RefreshFolder()
            {
                TreeListNode treeListNode = Owner.FindNodeByPath(null, Path.GetDirectoryName(FilePath));
                if (treeListNode != null)
                {
                    Owner.RefreshFolder(treeListNode);
                }
            }
        }

        private void OnSubstituteFilterReset(object sender, EventArgs e)
        {
            fV5 = 0;
        }

        private void OnSubstituteFilter(object sender, SubstituteFilterEventArgs e)
        {
            fV5++;
        }
    }
}
