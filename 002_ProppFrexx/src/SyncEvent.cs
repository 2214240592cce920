namespace ProppFrexx
{
    /// <summary>
    /// Syncronnisation class used in cue points
    /// </summary>
    public class SyncEvent
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SyncEvent class.
        /// </summary>
        public SyncEvent(long position, SyncEventType syncType, object eventValue)
        {
            this.Position = -1;
            this.Position = position;
            this.SyncType = syncType;
            this.EventValue = eventValue;
        }
        #endregion

        /// <summary>
        /// Gets or sets the Bass Sync ID.
        /// </summary>
        public int ID;
        /// <summary>
        /// Gets or sets the Bass Sync Handle for playback.
        /// </summary>
        public int SyncHandle;
        /// <summary>
        /// Gets or sets the Position.
        /// </summary>
        public long Position;
        /// <summary>
        /// Gets or sets the SyncEventType.
        /// </summary>
        public SyncEventType SyncType;
        /// <summary>
        /// Gets or sets the EventValue.
        /// </summary>
        public object EventValue;
    }
}
