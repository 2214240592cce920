/*
 * Describes one special scheduling element in one of three kinds: a fixed-time program start, a
 * track-insert transition, or a time-update synchronisation. Each public constructor fills only
 * the fields its kind needs and records that kind, and the Is… properties read it back. Start
 * times are run through Truncate with a one-second span both when stored and when read. Clone
 * copies every field into a new instance, sharing the Tag object.
 */
using System;

namespace ProppFrexx
{
   [Serializable]
   public class SpecialElementType
   {
      /// <summary>
      /// Chooses which constructor's fields are meaningful; ToString and the Is… properties branch
      /// on it.
      /// </summary>
      private SpecialElementTypeType _specialElementTypeType = default;

      private DateTime                 _startDateTime = DateTime.MinValue;
      private ProgramStartType         _startType = default;
      private Int32                    _approxDuration = default;
      /// <summary>
      /// Defaults to 60 for kinds whose constructor does not set it, such as the transition kind.
      /// </summary>
      private Int32                    _maxDelay = 60;
      private Int32                    _maxEarly = default;
      private Int32                    _maxLate = default;
      private Int32                    _maxRemain = default;
      private byte                     _asOverlay = default;
      /// <summary>
      /// Defaults to -20, so non-overlay kinds still report that value.
      /// </summary>
      private double                   _attenuation = -20;

      
      private Int32                    _fadeoutTime = default;
      private TrackInsertTransition    _trackInsertTransition = TrackInsertTransition.Default; 
      private double                   _trackInsertTransitionAttenuation = default;

      private object _tag = default;

      
      public SpecialElementType(FixTimeElement fixTime, DateTime startDateTime)
      {
         // _startType must be assigned before ApproxDuration, because its setter keeps a duration
         // only when the start type is EndsAt; with the order reversed, every duration would
         // become 0.
         _startDateTime = startDateTime.Truncate(TimeSpan.FromSeconds(1));
         _startType = fixTime.StartType;
         ApproxDuration = fixTime.ApproxDuration;
         _maxDelay = fixTime.MaxDelay;
         _maxRemain = fixTime.MaxRemain;
         _maxEarly = fixTime.MaxEarly;
         _maxLate = fixTime.MaxLate;
         // Overlay is stored as a byte 1/0 and turned back into a bool by AsOverlay.
         _asOverlay = fixTime.AsOverlay ? (byte)1 : (byte)0;
         _attenuation = fixTime.Attenuation;
         if(fixTime.Transition != null)
         {
            _trackInsertTransition = fixTime.Transition.TransitionMode;   
            _trackInsertTransitionAttenuation = fixTime.Transition.Attenuation; 
         }
         _specialElementTypeType = SpecialElementTypeType.FixTimeElement;
      }

      public SpecialElementType(DateTime startDateTime, ProgramStartType startType , Int32 approxDuration , Int32 maxDelay , Int32 maxRemain , Boolean asOverlay , Double attenuation)
      {
         _startDateTime = startDateTime.Truncate(TimeSpan.FromSeconds(1));
         _startType = startType;
         ApproxDuration = approxDuration;
         _maxDelay = maxDelay;
         _maxRemain = maxRemain;
         _asOverlay = asOverlay ? (byte)1 : (byte)0;
         _attenuation = attenuation;
         _specialElementTypeType = SpecialElementTypeType.FixTimeElement;
      }

      public SpecialElementType(TrackInsertTransition trackInsertTransition, Double trackInsertTransitionAttenuation)
      {
         _trackInsertTransition = trackInsertTransition;
         // VO_EndWithFullLevelOfNextTrack always gets attenuation 0, whatever was passed in.
         _trackInsertTransitionAttenuation = (trackInsertTransition == TrackInsertTransition.VO_EndWithFullLevelOfNextTrack) ? 0 : trackInsertTransitionAttenuation;      
         _specialElementTypeType = SpecialElementTypeType.TrackInsertTransition;
      }

      /// <summary>
      /// Leaves duration, overlay and transition fields at their defaults; only the start, max
      /// delay and fade-out matter for this kind.
      /// </summary>
      public SpecialElementType(DateTime startDateTime, ProgramStartType startType, Int32 maxDelay, Int32 fadeoutTime)
      {
         _startDateTime = startDateTime.Truncate(TimeSpan.FromSeconds(1));
         _startType = startType;
         _maxDelay = maxDelay;
         _fadeoutTime = fadeoutTime;
         _specialElementTypeType = SpecialElementTypeType.TimeUpdateSync;
      }

      // Konstruktor for Clone-Methode
      private SpecialElementType(SpecialElementType clone)
      {
         _specialElementTypeType = clone._specialElementTypeType;
         _startDateTime = clone._startDateTime;
         _startType = clone._startType;
         _approxDuration = clone._approxDuration;
         _maxDelay = clone.MaxDelay;
         _maxEarly = clone.MaxEarly;
         _maxLate = clone.MaxLate;
         _maxRemain = clone.MaxRemain;
         _asOverlay = clone.AsOverlay ? (byte)1 : (byte)0;
         _attenuation = clone.Attenuation;
         _fadeoutTime = clone._fadeoutTime;
         _trackInsertTransition = clone._trackInsertTransition;
         _trackInsertTransitionAttenuation = clone._trackInsertTransitionAttenuation;
         // Copies the reference, so the clone and the source share the same Tag object.
         _tag = clone._tag;
      }

      public SpecialElementType Clone()
      {
         return new SpecialElementType(this);
      }

      public override String ToString()
      {
         // Max delay is shown only for Soft starts; the attenuation format "##" prints -20 as
         // "-20" but prints 0 as an empty string.
         if(IsFixTimeElement) return String.Format(SRR.__ExecutionOn_ + "_ _{0:HH:mm:ss}_, _{1}_ _{2}_{3}.", _startDateTime, _startType, _startType == ProgramStartType.Soft ? _maxDelay.ToString() : String.Empty, _asOverlay == 1 ? SRR.__as_overlay_at_ + _attenuation.ToString("##") : SRR.__without_overlay);
         if(IsTimeUpdateSync) return String.Format(SRR.__SynchronisationtoStartDate_ + "{0}. _Method_: _{1}_ _{2}_", _startDateTime, _startType, _startType == ProgramStartType.Soft ? _maxDelay.ToString() : String.Empty);
         if(IsTrackInsertTransition)
         {
            if(_trackInsertTransition == TrackInsertTransition.Default)
               return SRR.__TrackInsertTransitionDefault;
            return String.Format(SRR.__TrackInsertTransition___0__with__1_ +"dB", _trackInsertTransition, _trackInsertTransitionAttenuation);
         }

         return String.Empty;
      }

      public bool IsFixTimeElement
      {
         get { return _specialElementTypeType == SpecialElementTypeType.FixTimeElement; }
      }

      public bool IsTrackInsertTransition
      {
         get { return _specialElementTypeType == SpecialElementTypeType.TrackInsertTransition; }
      }

      public bool IsTimeUpdateSync
      {
         get { return _specialElementTypeType == SpecialElementTypeType.TimeUpdateSync; }
      }

     
      public DateTime StartDateTime
      {
         get { return _startDateTime.Truncate(TimeSpan.FromSeconds(1)); }
      }

      public ProgramStartType StartType
      {
         get { return _startType; }
      }

      public Int32 ApproxDuration
      {
         get { return _approxDuration; }
         set
         {
            // Negative values, and any value for start types other than EndsAt, are stored as 0.
            if(value >= 0 && _startType == ProgramStartType.EndsAt)
               _approxDuration = value;
            else
               _approxDuration = 0;
         }
      }

      public DateTime EffectiveStartDateTime
      {
         get
         {
            // For EndsAt, the stored time marks the end: a start of 12:00:00 with ApproxDuration
            // 180 gives 11:57:00; every other start type uses the time unchanged.
            if(StartType == ProgramStartType.EndsAt)
               return _startDateTime.Subtract(TimeSpan.FromSeconds(ApproxDuration));
            return _startDateTime;
         }
      }

      public Int32 MaxDelay
      {
         get { return _maxDelay; }
      }

      public Int32 MaxEarly
      {
         get { return _maxEarly; }
         set { _maxEarly = value; }
      }

      public Int32 MaxLate
      {
         get { return _maxLate; }
         set { _maxLate = value; }
      }

      public Int32 MaxRemain
      {
         get { return _maxRemain; }
      }

      public bool AsOverlay
      {
         get { return _asOverlay == 1; }
      }

      public Double Attenuation
      {
         get { return _attenuation; }
      }

      
      public Int32 FadeoutTime
      {
         get { return _fadeoutTime; }
      }

      public TrackInsertTransition TransitionType
      {
         get { return _trackInsertTransition; }
         set { _trackInsertTransition = value; }
      }

      public Double TransitionAttenuation
      {
         get { return _trackInsertTransitionAttenuation; }
         set { _trackInsertTransitionAttenuation = value; }
      }

      public object Tag
      {
         get { return _tag; }
         set { _tag = value; }
      }

    
    }
}
