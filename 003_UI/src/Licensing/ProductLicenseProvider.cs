using System;
using System.ComponentModel;
using System.Windows.Forms;
using ProppFrexx.UI;
using LicenseModel;

namespace Licensing
{
	/// <summary>
	/// The <see cref="LicenseProvider"/> for a control that requires a license. This provider is typically
	/// assigned by the LicenseProviderAttribute to the main control.
	/// </summary>
	sealed class ProductLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Gets a license or <see langword="null"/> if a license can not be granted.
		/// </summary>
		/// <param name="context">A <see cref="LicenseContext"/> that specifies where you can use the licensed object.
		/// You can use the <paramref name="context"/> to get services for your licensing needs.</param>
		/// <param name="type">A <see cref="Type"/> that specifies the <see cref="Object"/> for which to retrieve a <see cref="License"/>.</param>
		/// <param name="instance">An <see cref="Object"/> that specifies the object requesting the <see cref="License"/>. This can be <see langword="null"/>.</param>
		/// <param name="allowExceptions"><see langword="true"/> if a <see cref="LicenseException"/> should be thrown
		/// if the component can not be granted a license; otherwise, <see langword="false"/>.</param>
		/// <returns>A <see cref="License"/>, or <see langword="null"/> if a license can not be granted.</returns>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// get the license.
			ProductLicense license = new ProductLicense(context, type);

			// No valid license?
			if (!license.IsValid())
			{
				// The message is shown or written only when exceptions are allowed. Otherwise the
				// caller just receives null.
				string message = license.GetError() + StringTable.StringLookup.oDj(8180);

				// the wrapping full exception.
				if (allowExceptions)
				{
					// A non-interactive process cannot show a message box, so the text goes to the
					// console instead.
					if (Environment.UserInteractive)
					{
						MessageBox.Show(message, StringTable.StringLookup.oDj(8324));
					}
					else
					{
						Console.WriteLine(message);
					}

					throw new LicenseException(type, instance, message);
				}

				// An invalid license object is discarded and never handed out.
				return null;
			}

			return license;
		}
	}
}
