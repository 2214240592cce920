using System;
using System.Reflection;
using System.ComponentModel;
using Microsoft.Win32;

namespace LicenseModel
{
	/// <summary>
	/// The license of a control, which has to authorize the usage of the controls.
	/// </summary>
	sealed class ProductLicense : License
	{
		/// <summary>
		/// This is static, so one count is shared by every ProductLicense created at run time in
		/// the process, whatever type it is for.
		/// </summary>
		private static long usageCount;
		private string errorMessage;
		private bool valid;
		private bool timeLimited;
		private string systemId;
		private string serialNumber;
		private string customerName;
		private string productCode;
		private string installDir;
		private string licenseKey;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductLicense"/> class.
		/// </summary>
		/// <param name="context">A <see cref="LicenseContext"/> that specifies where you can use the licensed object.
		/// You can use the <paramref name="context"/> to get services for your licensing needs.</param>
		/// <param name="type">A <see cref="Type"/> that specifies the <see cref="Object"/> for which to retrieve a <see cref="License"/>.</param>
		public ProductLicense(LicenseContext context, Type type)
		{
			errorMessage = "";
			timeLimited = true;
			systemId = "";
			serialNumber = "";
			customerName = "";
			productCode = "";
			installDir = "";
			licenseKey = "";

			// At design time the license is read from the registry. At run time only the key saved
			// at design time is consulted.
			if (context.UsageMode == LicenseUsageMode.Designtime)
			{
				ValidateDesignTime(type);

				if (valid)
				{
					// ValidateRunTime reads the saved key back as five '|'-separated fields in
					// this argument order: serial, seed, type name, product code, customer name.
					// Keep the two in step. Only a valid key is saved into the context.
					licenseKey = String.Format(StringTable.StringLookup.oDj(8386), serialNumber,
									ComputeMachineSeed(), type.Name, productCode, customerName);
					context.SetSavedLicenseKey(type, licenseKey);
				}
				else
				{
					// An invalid design-time result still gets a key string, but it is not saved
					// to the context.
					licenseKey = String.Format(StringTable.StringLookup.oDj(8386), StringTable.StringLookup.oDj(160),
									0, type.Name, StringTable.StringLookup.oDj(8428), StringTable.StringLookup.oDj(8428));
				}
			}
			else
			{
				// Count how often the product has been used at run-time.
				try
				{
					// Every run-time construction counts, including each instance of a licensed
					// control.
					usageCount++;
				}
				catch
				{
					usageCount = 12;
				}

				// Validate the license and check if it's an evaluation version.
				ValidateRunTime(context, type);
			}
		}

		public override void Dispose()
		{
		}


		/// <summary>
		/// Validates the license stored in the registry at design-time.
		/// </summary>
		/// <param name="type">The licensed type.</param>
		/// <remarks>The value of a registry entry is encrypted with a XOR algoritm that is
		/// based on the machine name and the number or processors.
		/// You have to apply the XOR once again to decrypt the entry.</remarks>
		private void ValidateDesignTime(Type type)
		{
			valid = false;
			timeLimited = true;

			try
			{
				// The seed must equal the registry value compared below. A renamed machine or a
				// changed processor count gives a different seed, and the license is rejected.
				long XORValue = ComputeMachineSeed();

				RegistryKey key = Registry.CurrentUser.OpenSubKey(StringTable.StringLookup.oDj(8446));

				if (key == null)
				{
					// If neither key exists, key stays null and the next read throws. Tick counts
					// outside DateTime's range also throw. The catch below turns both into an
					// invalid license.
					key = Registry.CurrentUser.OpenSubKey(StringTable.StringLookup.oDj(8510));
				}


				// Read the value from the registry and decrypt it by XORing
				// the ticks once again.
				long Protection = (long)key.GetValue(StringTable.StringLookup.oDj(8598));
				Protection = Protection ^ XORValue;

				// Convert the decrypted long value to a valid date.
				DateTime Registered = new DateTime(Protection);
				// Calculate how many days there are until the 100 day eval phase is over.
				TimeSpan DTS = Registered.AddDays(100) - DateTime.Today;

				productCode = (string)key.GetValue(StringTable.StringLookup.oDj(8622), StringTable.StringLookup.oDj(8428));
				customerName = (string)key.GetValue(StringTable.StringLookup.oDj(8634), StringTable.StringLookup.oDj(8428));
				systemId = (string)key.GetValue(StringTable.StringLookup.oDj(8652), StringTable.StringLookup.oDj(8428));
				// These two values have no default. A missing serial number leaves null, and the
				// Equals call below then throws into the catch.
				installDir = (string)key.GetValue(StringTable.StringLookup.oDj(8662));
				serialNumber = (string)key.GetValue(StringTable.StringLookup.oDj(8686));
				// A value not stored as a 64-bit number fails this cast and also ends in the
				// catch.
				long LIC = (long)key.GetValue(StringTable.StringLookup.oDj(8714));

				if (XORValue == LIC)
				{
					if (serialNumber.Equals(StringTable.StringLookup.oDj(8736)))
					{
						timeLimited = true;
						// TotalDays must be strictly positive. With a date-only registration, the
						// value is 0 on the hundredth day and the evaluation has expired.
						valid = DTS.TotalDays > 0;
						if (!valid)
						{
							errorMessage = StringTable.StringLookup.oDj(8774);
						}
					}
					else
					{
						timeLimited = false;
						valid = VerifySerial(productCode, serialNumber);
						if (!valid)
						{
							errorMessage = StringTable.StringLookup.oDj(8912);
						}
					}
				}
				else
				{
					errorMessage = StringTable.StringLookup.oDj(9042);
				}
			}
			catch
			{
				valid = false;
				errorMessage = StringTable.StringLookup.oDj(9166);
			}
		}

		/// <summary>
		/// Validates the saved license key at run-time.
		/// </summary>
		/// <param name="context">The license context.</param>
		/// <param name="type">The licensed type.</param>
		private void ValidateRunTime(LicenseContext context, Type type)
		{
			valid = false;
			timeLimited = true;

			try
			{
				// Try to retrieve the License key for the type of the specified instance.
				try
				{
					// A null assembly lets the context use its default resource assembly.
					licenseKey = context.GetSavedLicenseKey(type, null);
				}
				catch
				{
					licenseKey = "";
				}

				// Try to find the License key for each type so that this should work 
				// if the licensed control is used indireclty via another control 
				// that uses the licensed control. 
				if (string.IsNullOrEmpty(licenseKey))
				{
					try
					{
						Assembly[] appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
						// The first assembly that yields a non-empty key wins. Lookup failures for
						// single assemblies are ignored.
						foreach (Assembly asm in appAssemblies)
						{
							// Try to retrieve the License key for the type.
							try
							{
								licenseKey = context.GetSavedLicenseKey(type, asm);
							}
							catch
							{
								licenseKey = "";
							}

							if (!string.IsNullOrEmpty(licenseKey))
							{
								break;
							}
						}
					}
					catch
					{
					}
				}


				if ((licenseKey != null) && (licenseKey.Length > 0))
				{
					// With a limit of 5, any '|' after the fourth stays inside the customer name
					// instead of adding fields.
					string[] Values = licenseKey.Split(new char[] { '|' }, 5);
					if (Values != null && Values.Length == 5)
					{
						serialNumber = Values[0];
						long LIC = Int64.Parse(Values[1]);
						productCode = Values[3];
						customerName = Values[4];

						// Check whether the evaluation version has not been used more than 11 times.
						if (serialNumber.Equals(StringTable.StringLookup.oDj(8736)))
						{
							timeLimited = true;
							// The count already includes this construction, so the first 11
							// run-time licenses in the process pass and the twelfth fails.
							if (usageCount <= 11)
							{
								valid = true;
							}
							else
							{
								errorMessage = string.Format(StringTable.StringLookup.oDj(9350), 11L);
							}
						}
						else
						{
							timeLimited = false;
							valid = VerifySerial(productCode, serialNumber);
							if (!valid)
							{
								errorMessage = StringTable.StringLookup.oDj(8912);
							}
						}
					}
				}
				else
				{
					errorMessage = StringTable.StringLookup.oDj(9616);
				}
			}
			catch
			{
				// Some kind of error occurred while trying to read the license. The control 
				// is not unlocked.
				valid = false;
				errorMessage = StringTable.StringLookup.oDj(9616);
			}
		}

		#region Properties

		/// <summary>
		/// Gets the message, which should be displayed if this
		/// is not a valid license.
		/// </summary>
		/// <value>The message of the license, if this
		/// is not a valid license.</value>
		public string GetError()
		{
			return errorMessage;
		}

		/// <summary>
		/// Gets a value indicating if the license is valid.
		/// </summary>
		/// <value>Value indicating of the license is valid.</value>
		public bool IsValid()
		{
			return valid;
		}


		/// <summary>
		/// Gets a value indicating whether the license is a time-limited evaluation license.
		/// </summary>
		/// <value><see langword="true"/> if time-limited; otherwise, <see langword="false"/>.</value>
		public bool IsTimeLimited()
		{
			return timeLimited;
		}

		/// <summary>
		/// Gets the license owner's system ID.
		/// </summary>
		/// <value>The license owner's system ID.</value>
		public string SID
		{
			get { return systemId; }
		}

		/// <summary>
		/// Gets the license owner's serial number.
		/// </summary>
		/// <value>The license owner's serial number.</value>
		public string SerialNumber
		{
			get { return serialNumber; }
		}

		/// <summary>
		/// Gets the license owner's name.
		/// </summary>
		/// <value>The license owner's name.</value>
		public string GetCustomerName()
		{
			return customerName;
		}

		/// <summary>
		/// Gets the code the serial number is based on.
		/// </summary>
		/// <value>The code the serial number is based on.</value>
		public string GetProductCode()
		{
			return productCode;
		}

		/// <summary>
		/// Gets the license's installation path.
		/// </summary>
		/// <value>The license's installation path.</value>
		public string InstallDir
		{
			get { return installDir; }
		}

		/// <summary>
		/// Gets the license key.
		/// </summary>
		/// <value>The license key.</value>
		public override string LicenseKey
		{
			get { return licenseKey; }
		}

		#endregion

		#region License protection helpers

		/// <summary>
		/// Computes a seed from the machine name and the number of processors.
		/// </summary>
		/// <returns>The machine seed.</returns>
		internal static long ComputeMachineSeed()
		{
			// Worked example: name "AB" on 4 processors. 2 ^ 65 = 67, shifted to 134; 134 ^ 66 =
			// 196, shifted to 392; two more shifts give 1568; 1568 ^ 4 = 1572.
			long Result = 0;

			try
			{
				// Take the machine name's length with XOR.
				Result ^= Environment.MachineName.Length;

				// Run through each character of the machine name for more protection.
				for (int i = 0; i < Environment.MachineName.Length; i++)
				{
					Result ^= (int)Environment.MachineName[i];
					// Each character adds one left shift, so with very long names the bits of the
					// first characters are shifted out of the long.
					Result <<= 1;
				}
			}
			catch
			{
				Result ^= 1;
			}

			// Shift twice 
			Result <<= 2;

			// Take the number of processors with XOR.
			try
			{
				Result ^= Environment.ProcessorCount;
			}
			catch
			{
				Result = 2;
			}

			return Result;
		}

		/// <summary>
		/// Valids the SID of a license.
		/// </summary>
		/// <param name="sid">The SID to validate.</param>
		/// <param name="serial">The serial number to validate.</param>
		/// <returns>Indicates if the license is valid.</returns>
		internal static bool VerifySerial(string sid, string serial)
		{
			bool result = false;

			// Short inputs are rejected before GenerateSerial, which reads the SID up to position
			// 6.
			if ((sid.Length > 6) && (serial.Length > 7))
			{
				if (GenerateSerial(sid).Equals(serial))
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Transforms a character to a number which is used in the serial number.
		/// </summary>
		/// <param name="Chr">A character from the SID.</param>
		/// <returns>A string, which has to be part of the serial number.</returns>
		private static string EncodeChar(char Chr)
		{
			// Any character not in the table encodes as 42, so all unknown characters look alike.
			// The loop keeps the last matching position.
			int idx = 42;
			char[] nums = { 'z', '1', 'c', 'b', 'x', 'l', '-', '7', 'u',
											 'd', '3', 'a', '2', '9', 'e', 'h', 'f', 'v',
											 't', 'j', 'k', '5', 'o', 'n', 'm', 'p', '6',
											 '@', 's', 'i', '8', 'g', 'w', '4', 'y', '_',
											 '0', 'r', '.', 'q' };

			for (int i = 0; i < nums.Length; i++)
			{
				if (Chr == nums[i])
				{
					idx = i;
				}
			}

			// Single-digit indexes get a prefix.
			if (idx < 10)
			{
				return StringTable.StringLookup.oDj(160) + idx.ToString();
			}
			else
			{
				return idx.ToString();
			}
		}

		/// <summary>
		/// Generates a serial number out of the SID.
		/// </summary>
		/// <param name="sid">The SID to use for SN generation.</param>
		/// <returns>The serial number.</returns>
		private static string GenerateSerial(string sid)
		{
			string SN = StringTable.StringLookup.oDj(166);
			int i;

			if (sid.Length > 6)
			{
				// Lower-casing makes the serial independent of the SID's letter case. The
				// positions used are 3, 1 and 0, then the length, then 6, the last character and
				// 5.
				char[] SIDchars = sid.ToLower().ToCharArray();
				int offset = 4;

				SN += EncodeChar(SIDchars[offset - 1]);
				SN += EncodeChar(SIDchars[1]);
				SN += EncodeChar(SIDchars[0]);
				if (sid.Length < 10)
				{
					SN += StringTable.StringLookup.oDj(160) + sid.Length;
				}
				else
				{
					SN += sid.Length;
				}

				SN += EncodeChar(SIDchars[offset + 2]);
				SN += EncodeChar(SIDchars[sid.Length - 1]);
				SN += EncodeChar(SIDchars[offset + 1]);
			}

			// Calculate the checksum
			int Quirsel = 0;
			for (i = 0; i < SN.Length; i++)
			{
				// Every character of SN must be a decimal digit, or Parse throws.
				Quirsel += Int32.Parse(SN.Substring(i, 1));
			}
			// The check value is the distance from the digit sum to the next multiple of 7 above
			// it, so it runs from 1 to 7 and is never 0. A sum of 23 gives 28 - 23 = 5; a sum of
			// 21 gives 28 - 21 = 7.
			return SN + Convert.ToString((int)(((Math.Floor((double)Quirsel / 7)) + 1) * 7) - Quirsel);
		}

		#endregion
	}
}
