/*
 * Reads the current item's native tags only when they look ungathered, then fills the structure
 * tree with name/value pairs. NativeTagsList is posted through BeginInvoke so the tree is changed
 * on the form's thread, and both methods swallow every error.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
    public partial class TAGEditor : XtraForm, IPFLEnabled
    {
        private void NativeTags()
        {
            try
            {
                if ((qsc.IsAudioFile) && (qsc.TAGs.NativeTagsCount <= 1))
                {
                    // The flag stays on only for this read; the inner catch ensures it is reset
                    // even if GetTagInfo throws.
                    BassTags.EvalNativeTAGs = true;
                    try
                    {
                        qsc.GetTagInfo(true, 0);
                    }
                    catch { }
                    BassTags.EvalNativeTAGs = false;
                }
                BeginInvoke(new MethodInvoker(NativeTagsList));
            }
            catch { }
        }

        private void NativeTagsList()
        {
            try
            {
                tree_Structure.BeginUnboundLoad();
                tree_Structure.ClearNodes();
                foreach (string tag in qsc.TAGs.NativeTags)
                {
                    // Splits at the first '=' or ':', so "TITLE=A:B" gives "TITLE" and "A:B"; tags
                    // with neither are skipped.
                    var arr = tag.Split(new[] { '=', ':' }, 2);
                    if (arr.Length == 2)
                        tree_Structure.AppendNode(arr, null);
                }
                tree_Structure.EndUnboundLoad();
            }
            catch { }
        }
    }
}
