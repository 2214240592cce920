// Type names the program uses for a type it holds under another name.
global using MediaLibraryBase = ProppFrexx.MediaLibrary;
global using MediaEntryFlags = ProppFrexx.MediaEntryOptions;
global using TrackFeatures = ProppFrexx.MediaEntryOptions;
global using ImageColorFlags = ProppFrexx.MediaEntryOptions;
global using MediaEntryMixInSpec = ProppFrexx.MixInOption;
global using WeekDays = ProppFrexx.PFRDayOfWeek;
global using WeekDayFlags = ProppFrexx.PFRDayOfWeek;
global using YearMonths = ProppFrexx.PFRMonthOfYear;
global using MonthFlags = ProppFrexx.PFRMonthOfYear;
global using PlayerWhat = ProppFrexx.SaveMetaDataType;
global using NodesIteratorOperationHelper_GetCheckedNodes = ProppFrexx.CheckedNodesOperation;
