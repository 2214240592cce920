/*
 * Builds an RTF help page from the tooltips on a form's controls and shows it in a HelpRtf window.
 * ShowHelp puts up a wait form on the owning form and takes a ToolTipController from the first
 * child that has one. It then awaits GenerateHelpFromToolTips on a thread-pool task, passes the
 * text to HelpRtf and closes the wait form. GenerateHelpFromToolTips writes a title and contents
 * links, then calls AppendControlHelp, which walks child controls recursively and turns each
 * SuperTip or tooltip into a heading and body. Exceptions are swallowed at each stage, so a
 * failure gives partial or no help rather than an error.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ProppFrexx
{
    /// <summary>
    /// Static helpers only; no instance state is used.
    /// </summary>
    public class HelpHelper
    {
        /// <summary>
        /// Async void: callers cannot await it or see its errors, and it returns before the help
        /// window opens. A null or disposed control shows nothing.
        /// </summary>
        public static async void ShowHelp(Control control, string title)
        {
            if (control == null || control.IsDisposed) { return; }
            // Stays null if the wait form cannot be created, which the cleanup step checks.
            SplashScreenManager splashForm = null;
            try
            {
                // A form is its own parent; any other control uses the form that contains it.
                var f = control is Form ? control as Form : control.FindForm();
                splashForm = new SplashScreenManager(f, typeof(WaitForm1), false, false);
                splashForm.ShowWaitForm();
                splashForm.SetWaitFormDescription("Preparing Help...");
            }
            catch { }
            // Generation and display have their own try, so a failure there still lets the wait
            // form close below.
            try
            {
                // The controller comes from the first direct child that has one; when it is null,
                // only tooltips set on DevExpress controls themselves are used.
                var c = iGetController(control);
                var t = HelpHelper.GenerateHelpFromToolTips(new List<Control>() { control }, title, c);
                // Generation runs on a thread-pool task; when this is called from the UI thread,
                // the await resumes there, so the help window is created on that thread.
                var result = await t;
                var form = new HelpRtf("Help for " + title);
                form.SetHelpText(result);
                form.Show(control);
            }
            catch { }
            try
            {
                // Runs after the help window is shown or after generation fails, whichever
                // happens.
                if (splashForm != null)
                {
                    splashForm.CloseWaitForm();
                    splashForm.Dispose();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same flow for several controls: the first one decides the owning form, the controller
        /// and the window owner, while all of them feed the help text. A null or empty list shows
        /// nothing.
        /// </summary>
        public static async void ShowHelp(List<Control> controls, string title)
        {
            if (controls == null || controls.Count == 0) { return; }
            var c = controls[0];
            SplashScreenManager splashForm = null;
            try
            {
                var f = c is Form ? c as Form : c.FindForm();
                splashForm = new SplashScreenManager(f, typeof(WaitForm1), false, false);
                splashForm.ShowWaitForm();
                splashForm.SetWaitFormDescription("Preparing Help...");
            }
            catch { }
            try
            {
                var ctl = iGetController(c);
                var result = await HelpHelper.GenerateHelpFromToolTips(controls, title, ctl);
                var form = new HelpRtf("Help for " + title);
                form.SetHelpText(result);
                form.Show(c);
            }
            catch { }
            try
            {
                if (splashForm != null)
                {
                    splashForm.CloseWaitForm();
                    splashForm.Dispose();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the RTF body as the task result. Any exception stops the appending, and the text
        /// written so far is still returned.
        /// </summary>
        public static Task<string> GenerateHelpFromToolTips(List<Control> controls, String title, ToolTipController ttc)
        {
            return Task.Run(() =>
            {
                StringBuilder helptext = new StringBuilder();
                try
                {
                    var count = controls.Count;

                    // RTF paragraph and font settings, followed by a color table used by the title
                    // highlight and the links below.
                    helptext.AppendLine(@"\viewkind4\uc1\pard \sb40\sa40\cvmme\f0\fs22");
                    helptext.AppendLine(@"{\colortbl;\red255\green255\blue255;\red255\green255\blue0;\red7\green159\blue230;}");
                    helptext.AppendFormat(@"\cb3\cyan0 {0}\par", title);
                    helptext.AppendLine(@" \cb0\red7\green159\blue230\par ");
                    helptext.AppendLine(@"\fs18\sb40\sa40\b0\ul0 \pard\sl240\slmult0 Table of Contents \f2\fs18 . \f0\fs18\ul \ulc-1 \b0\fs22 \par");
                    // Doubled braces become literal braces in AppendFormat; the field is a
                    // hyperlink to the PageStart bookmark written at the end.
                    helptext.AppendFormat(@"{{\field\fldedit{{\*\fldinst HYPERLINK \\l ""PageStart""}} {{\fldrslt \cf2\ul{0}\ul0\cf0}}}}\par", title);
                    foreach (var c in controls)
                    {

                        // Only undisposed controls with children contribute; a leaf control passed
                        // in directly adds nothing.
                        if (c != null && !c.IsDisposed && c.HasChildren)
                        {
                            try
                            {
                                // Adds a contents link for each control whose caption differs from
                                // the title; its target is "Start" followed by the trimmed
                                // caption.
                                if (!string.IsNullOrEmpty(c.Text) && c.Text != title)
                                {
                                    helptext.AppendFormat(@"{{\field\fldedit{{\*\fldinst HYPERLINK \\l ""Start{0}""}} {{\fldrslt \cf2\ul{0}\ul0\ulnone\cf0}}}}\par ", c.Text.Trim());
                                }
                                AppendControlHelp(c, helptext, ttc);
                            }
                            catch { }
                        }
                    }
                    // Bookmark placed after all control sections; it is the target of the title
                    // link above.
                    helptext.AppendLine(@"\pard \sb40\sa40\b0\ul0\fs18 {\*\bkmkstart PageStart}Page Start{\*\bkmkend PageStart} ");
                    helptext.AppendLine(@"}}");
                }
                catch { }
                return helptext.ToString();
            });
        }

        /// <summary>
        /// Walks a control's children depth-first in TabIndex order, appending a heading and text
        /// for each child's tooltip, and recurses into any child that has children of its own.
        /// </summary>
        private static void AppendControlHelp(Control c, StringBuilder helptext, ToolTipController ttc)
        {

            if (c != null)
            {
                if (c.HasChildren)
                {
                    // OrderBy is stable, so children with the same TabIndex keep their order in
                    // Controls.
                    foreach (var innerc in c.Controls.Cast<Control>().OrderBy(x => x.TabIndex))
                    {
                        // DevExpress controls use their own SuperTip or ToolTip; the controller is
                        // consulted only for other controls, even when a BaseControl has no tip.
                        if (innerc is BaseControl)
                        {
                            var b = (innerc as BaseControl);
                            // A SuperTip takes priority over a plain ToolTip on the same control.
                            if (b.SuperTip != null)
                            { // tool tip
                                helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                try
                                {
                                    // line counts items, with or without text, and picks the
                                    // style: 0 is the heading, 2 a bold subheading, the rest small
                                    // body text. Items [title "Gain", empty, title "Note", text
                                    // "Sets level"] on a control captioned "Level" give the
                                    // heading "Level - Gain", then bold "Note", then the body
                                    // "Sets level".
                                    int line = 0;
                                    foreach (ToolTipItem item in b.SuperTip.Items)
                                    {
                                        // An empty first item still writes the caption as the
                                        // heading.
                                        if (string.IsNullOrEmpty(item.Text)) { 
                                            if (line == 0)
                                            {
                                                helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                                helptext.AppendLine(@"\par ");
                                            }
                                            line++; 
                                        }
                                        else
                                        {
                                            // Help can be created diectly from a tooltip instance.
                                            if (line == 0 && item is ToolTipTitleItem)
                                            {
                                                // When caption and title match, the text appears
                                                // once instead of as "X - X".
                                                if (innerc.Text == item.Text)
                                                {
                                                    helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", item.Text.Trim());
                                                }
                                                else
                                                {
                                                    helptext.AppendFormat(@"\f0\ul\fs18\b {0} - {1}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim(), item.Text.Trim());

                                                }
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else if (line == 0)
                                            {
                                                // A first item that is not a title item yields a
                                                // heading with only the caption; the item's own text
                                                // is not written.
                                                helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else if (line == 2)
                                            {
                                                // Header3
                                                helptext.AppendFormat(@"\f0\f0\fs18\b {0}\b0\par", item.Text.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else
                                            {
                                                // <br> and <br/> in tooltip text become RTF
                                                // paragraph breaks.
                                                helptext.AppendFormat(@"\f0\fs16 {0}", item.Text.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));

                                            }
                                            helptext.AppendLine();
                                            line++;
                                        }

                                    }
                                }
                                catch { }
                                // The closing paragraph and spacing are written even if reading
                                // the items threw.
                                helptext.AppendLine(@"\par");
                                helptext.AppendLine(@"\sb40\sa40");
                            }
                            else if (!string.IsNullOrEmpty(b.ToolTip))
                            {   // tool tip
                                helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                try
                                {
                                    // When a plain tooltip has a title, the title joins the
                                    // caption in the heading.
                                    if (!string.IsNullOrEmpty(b.ToolTipTitle))
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b {0} - {1}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim(), b.ToolTipTitle.Trim());
                                    }
                                    else
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                    }
                                    helptext.AppendLine(@"\par ");
                                    helptext.AppendFormat(@"\f0\fs16 {0}", b.ToolTip.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));
                                }
                                catch { }
                                helptext.AppendLine(@"\par");
                                helptext.AppendLine(@"\sb40\sa40");
                            }
                        }
                        else if (ttc != null)
                        { // if a tool tip controller is present try to get the tooltips for the current control
                            // Both lookups run first; a SuperTip from the controller takes
                            // priority over its plain tooltip, as with DevExpress controls.
                            string toolTip = ttc.GetToolTip(innerc);
                            var superTip = ttc.GetSuperTip(innerc);
                            if (superTip != null)
                            { // tool tip
                                helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                try
                                {
                                    int line = 0;
                                    // Uses the same line numbering and styles as the SuperTip
                                    // branch above.
                                    foreach (ToolTipItem item in superTip.Items)
                                    {
                                        if (string.IsNullOrEmpty(item.Text)) { 
                                            if (line == 0)
                                            {
                                                helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                                helptext.AppendLine(@"\par ");
                                            }
                                            line++; 
                                        }
                                        else
                                        {
                                            // Help can be created directly from a tooltip instance
                                            if (line == 0 && item is ToolTipTitleItem)
                                            {
                                                if (innerc.Text == item.Text)
                                                {
                                                    helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", item.Text.Trim());
                                                }
                                                else
                                                {
                                                    helptext.AppendFormat(@"\f0\ul\fs18\b {0} - {1}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim(), item.Text.Trim());

                                                }
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else if (line == 0)
                                            {
                                                helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else if (line == 2)
                                            {
                                                // Header3
                                                helptext.AppendFormat(@"\f0\f0\fs18\b {0}\b0\par", item.Text.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));
                                                
                                                helptext.AppendLine(@"\par ");
                                            }
                                            else
                                            {
                                                helptext.AppendFormat(@"\f0\fs16 {0}", item.Text.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));

                                            }
                                            helptext.AppendLine();
                                            line++;
                                        }
                                    }
                                }
                                catch { }
                              helptext.AppendLine(@"\par");
                              helptext.AppendLine(@"\sb40\sa40");
                            }
                            else if (!string.IsNullOrEmpty(toolTip))
                            {   // tool tip
                               helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                try
                                {
                                    // The title is read from the controller only in the plain
                                    // tooltip case.
                                    string ttTitle = ttc.GetTitle(innerc);
                                    if (!string.IsNullOrEmpty(ttTitle))
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b {0} - {1}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim(), ttTitle.Trim());
                                    }
                                    else
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                    }
                                    helptext.AppendLine(@"\par ");
                                    helptext.AppendFormat(@"\f0\fs16 {0}", toolTip.Trim().Replace("<br/>", "\\par ").Replace("<br>", "\\par "));
                                }
                                catch { }
                                helptext.AppendLine(@"\par");
                                helptext.AppendLine(@"\sb40\sa40");
                            }
                        }
                        // Recursion happens for any child with children, whether or not it had a
                        // tooltip of its own.
                        if (innerc.HasChildren)
                        {
                            // Panels with a caption get a "Panel:" heading before their contents.
                            if (innerc is XtraPanel)
                            {
                                if (!string.IsNullOrEmpty(innerc.Text))
                                {
                                    helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                    try
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b Panel: {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                        helptext.AppendLine(@"\par ");

                                    }
                                    catch { }
                                    helptext.AppendLine(@"\sb40\sa40");
                                }
                            }
                            else if (innerc is DevExpress.Utils.Controls.PanelBase)
                            {
                                if (!string.IsNullOrEmpty(innerc.Text))
                                {
                                    helptext.AppendLine(@"\sb40\sa40\f0\fs18\par");
                                    try
                                    {
                                        helptext.AppendFormat(@"\f0\ul\fs18\b Panel: {0}\b0\ul0\par", innerc.Text.Replace(Environment.NewLine, "").Trim());
                                        helptext.AppendLine(@"\par ");

                                    }
                                    catch { }
                                    helptext.AppendLine(@"\sb40\sa40");
                                }
                            }
                            // The depth of recursion follows the nesting of the controls.
                            AppendControlHelp(innerc, helptext, ttc);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Scans direct children only and returns the first non-null ToolTipController found on a
        /// BaseControl, or null.
        /// </summary>
        private static ToolTipController iGetController(Control c)
        {
            ToolTipController controller = null;
            if (c != null && c.Controls != null)
            {
                foreach (var inner in c.Controls)
                {
                    if (inner is BaseControl)
                    {
                        var ctrl = inner as BaseControl;
                        if (ctrl.ToolTipController != null)
                        {
                            controller = ctrl.ToolTipController;
                            break;
                        }
                    }
                }
            }
            return controller;
        }

    }
}
