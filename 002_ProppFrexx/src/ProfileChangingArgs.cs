/*
 * Adds a settable Cancel flag, false by default, letting a handler mark a pending profile change
 * as cancelled.
 */
namespace ProppFrexx
{
	public class ProfileChangingArgs : ProfileChangedArgs
	{
		private bool cancel;
		
		public ProfileChangingArgs(ProfileChangeType pChangeType, string pSection, string pEntry, object pValue) : base(pChangeType, pSection, pEntry, pValue)
		{
		}
		
		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
	}
}
