/*
 * Carries the kind of a profile change together with its section, entry and value; all four are
 * fixed in the constructor and exposed read-only.
 */
using System;

namespace ProppFrexx
{
	public class ProfileChangedArgs : EventArgs
	{
		private readonly ProfileChangeType changeType;

		private readonly string section;

		private readonly string entry;

		private readonly object value;
		
		/// <summary>
		/// No argument is checked, so any of them may be null, and Value must be cast by readers.
		/// </summary>
		public ProfileChangedArgs(ProfileChangeType pChangeType, string pSection, string pEntry, object pValue)
		{
			this.changeType = pChangeType;
			this.section = pSection;
			this.entry = pEntry;
			this.value = pValue;
		}
		
		public ProfileChangeType ChangeType
		{
			get
			{
				return this.changeType;
			}
		}
		
		public string Section
		{
			get
			{
				return this.section;
			}
		}
		
		public string Entry
		{
			get
			{
				return this.entry;
			}
		}
		
		public object Value
		{
			get
			{
				return this.value;
			}
		}
	}
}
