/*
 * Copies audio settings from the shared configuration into the BASS library, then refreshes
 * form-level settings. ApplyAudioConfig compares the configured buffer length with BASS's current
 * value, and only when they differ does it set the buffer and split buffer and later queue
 * NotifyOutputModified. The other BASS options are set on every call. ApplyGeneralConfig is then
 * queued with BeginInvoke so it runs on the form's thread, and quR is cleared.
 */
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using Un4seen.Bass;

namespace ProppFrexx
{
    public partial class ProppFrexx_Tagger : RibbonForm
    {
        private void ExecuteDeferredAction()
        {
            nYq();
        }
        private void ExecuteCancellableAction()
        {
            // The token comes from TagAnalyzerCancellationTokenSource, so cancelling that source
            // is what tPc can observe.
            tPc(TagAnalyzerCancellationTokenSource.Token);
        }
        
        private void ApplyAudioConfig()
        {
            // flag is taken before the buffer is changed, so it still tells whether the buffer
            // changed when it is checked again after the other settings.
            bool flag = xP.Ga.Config.AUDIO_BufferLength != Bass.BASS_GetConfig(BASSConfig.BASS_CONFIG_BUFFER);
            if (flag)
            {
                Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, xP.Ga.Config.AUDIO_BufferLength);
                // The split buffer is four times the buffer length, capped at 2000: 400 gives
                // 1600, while 600 would give 2400 and is capped at 2000.
                if (xP.Ga.Config.AUDIO_BufferLength * 4 < 2000)
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, xP.Ga.Config.AUDIO_BufferLength * 4);
                else
                    Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SPLIT_BUFFER, 2000);
            }

            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATETHREADS, xP.Ga.Config.AUDIO_UpdateThreads);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_UPDATEPERIOD, xP.Ga.Config.AUDIO_UpdatePeriod);

            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC, 4);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_SRC_SAMPLE, 2);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_VERIFY, xP.Ga.Config.AUDIO_ConfigFormatVerify);
            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_WMA_ASYNC, xP.Ga.Config.AUDIO_UseAsyncWMDecoder);

            Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_DEV_BUFFER, xP.Ga.Config.AUDIO_BufferLength);

            if (flag)
            {
                // The output is told it was modified only when the buffer length actually changed.
                BeginInvoke((MethodInvoker)NotifyOutputModified);
            }
            BeginInvoke((MethodInvoker)ApplyGeneralConfig);
            xP.Ga.quR = false;
        }
        
        void NotifyOutputModified()
        {
            Output.yau.OnModified();
        }
        void ApplyGeneralConfig()
        {
            defaultToolTipController1.DefaultController.Active = xP.Ga.AppConfig.ShowToolTips;
            // Only MDI children that are Explorer windows get UpdateConfig; all other children are
            // left as they are.
            foreach(var child in MdiChildren)
            {
                if (child is Explorer)
                {
                    (child as Explorer).UpdateConfig();
                }
            }
            if (nowPlaying != null)
            {
                nowPlaying.UpdateConfig();
            }
        }
        void UpdateButtonImage()
        {
            // Any positive _busyCounter selects image 19; zero or a negative count selects 26.
            armIconButton.ImageIndex = _busyCounter > 0 ? 19 : 26;
        }
    }
}
