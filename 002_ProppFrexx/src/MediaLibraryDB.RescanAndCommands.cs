/*
 * Builds the ODBC update, insert and delete commands that a data adapter uses to write a DataTable
 * back, and runs the library rescan that re-reads file TAGs. Each command builder attaches a new
 * command to the adapter and adds parameters bound by column name, with key parameters reading the
 * row's original values. Rescan puts a per-user registry value in place, calls _RescanLibrary,
 * then removes that value. CancelRescan sets UTF, which the rescan loop checks before each entry.
 * AutoSaveDB reads TAGs on a worker task and then saves folder or auto-save libraries.
 */
using System;
using System.Data;
using System.Data.Odbc; 
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace ProppFrexx
	{
	// ODBC methods to handle data tables on systems...
	public sealed partial class MediaLibraryDB : MediaLibrary
		{
		#region Database Helpers

		// additional code to create the ODBC update command (Access Data Table)
		private void _CreateUpdateCommand(OdbcConnection sqlconnection, OdbcDataAdapter dadapter, DataTable dtable)
			{
			// The command is assigned to the adapter first, so the adapter's UpdateCommand is the
			// object whose text and parameters are filled in below.
			System.Data.Odbc.OdbcCommand cmd = sqlconnection.CreateCommand();
			dadapter.UpdateCommand = cmd;
			StringBuilder sqlbuider = new StringBuilder();

			sqlbuider.Append(AO.ON.bbQ(36752));
			sqlbuider.Append(dtable.TableName);
			sqlbuider.Append(AO.ON.bbQ(36770));

			bool bFirst = true;
			foreach (DataColumn column in dtable.Columns)
				{
				if (!bFirst)
					sqlbuider.Append(AO.ON.bbQ(36784)); 
				sqlbuider.AppendFormat(AO.ON.bbQ(36792), column.ColumnName); 
				// ODBC parameters are positional, so each parameter is added in the same order as
				// its column appears in the text. The last argument binds it to the DataRow column
				// of that name, so the adapter fills it from the row's current value.
				cmd.Parameters.Add(AO.ON.bbQ(11568) + column.ColumnName, _GetNativeType(column.DataType), column.MaxLength, column.ColumnName);
				bFirst = false; 
				}
			sqlbuider.Append(AO.ON.bbQ(36806)); 
			bFirst = true;
			// Key columns follow all data columns, matching the order of the parameters. With an
			// empty PrimaryKey, no key fragments or key parameters are added.
			foreach (DataColumn column in dtable.PrimaryKey)
				{
				if (!bFirst)
					sqlbuider.Append(AO.ON.bbQ(36784)); 
				sqlbuider.AppendFormat(AO.ON.bbQ(36792), column.ColumnName); 
				// The suffix keeps the key parameter's name distinct from the data parameter
				// already added for the same column.
				OdbcParameter par = cmd.Parameters.Add(AO.ON.bbQ(11568) + column.ColumnName + AO.ON.bbQ(36824), 
                _GetNativeType(column.DataType), column.MaxLength, column.ColumnName); 
				// Original makes the parameter take the value the row had when loaded, so a row
				// whose key was edited is still found by its stored key.
				par.SourceVersion = DataRowVersion.Original;
				bFirst = false;
				}
			cmd.CommandText = sqlbuider.ToString();
			}


		// additional code to create the ODBC insert command (Access Data Table)
		private void _CreateInsertCommand(OdbcConnection sqlconnection, OdbcDataAdapter dadapter, DataTable dtable)
			{
			System.Data.Odbc.OdbcCommand cmd = sqlconnection.CreateCommand();
			dadapter.InsertCommand = cmd;
			StringBuilder sqlbuider = new StringBuilder();

			sqlbuider.Append(AO.ON.bbQ(36832));
			sqlbuider.Append(dtable.TableName);
			sqlbuider.Append(AO.ON.bbQ(36860));

			bool bFirst = true;
			foreach (DataColumn column in dtable.Columns)
				{
				if (!bFirst)
					sqlbuider.Append(AO.ON.bbQ(36784)); 
				sqlbuider.Append(column.ColumnName); 
				cmd.Parameters.Add(AO.ON.bbQ(11568) + column.ColumnName, _GetNativeType(column.DataType), column.MaxLength, column.ColumnName);
				bFirst = false; 
				}

			sqlbuider.Append(AO.ON.bbQ(36868));
			sqlbuider.Append(AO.ON.bbQ(36876));

			// appending values.
			for (int i = 0; i < dtable.Columns.Count; i++)
				{
				// Adds one placeholder per column, with the separator between placeholders but not
				// after the last. Three columns give placeholder, separator, placeholder,
				// separator, placeholder, matching the three parameters added above in column
				// order.
				sqlbuider.Append(AO.ON.bbQ(36896)); 
				if (i < dtable.Columns.Count - 1) 
					sqlbuider.Append(AO.ON.bbQ(36784)); 
				}
			sqlbuider.Append(AO.ON.bbQ(12996)); 
			cmd.CommandText = sqlbuider.ToString();
			}


		// additional code to create the ODBC delete command (Access Data Table)
		private void _CreateDeleteCommand(OdbcConnection sqlconnection, OdbcDataAdapter dadapter, DataTable dtable)
			{
			System.Data.Odbc.OdbcCommand cmd = sqlconnection.CreateCommand();
			dadapter.DeleteCommand = cmd;
			StringBuilder sqlbuider = new StringBuilder();

			sqlbuider.Append(AO.ON.bbQ(36902));
			sqlbuider.Append(dtable.TableName);
			sqlbuider.Append(AO.ON.bbQ(36806)); 

			bool bFirst = true;
			// Only key parameters are added, so a deleted row is matched by the key values it had
			// when loaded.
			foreach (DataColumn column in dtable.PrimaryKey)
				{
				if (!bFirst)
					sqlbuider.Append(AO.ON.bbQ(36784)); 
				sqlbuider.AppendFormat(AO.ON.bbQ(36792), column.ColumnName);
				OdbcParameter par = cmd.Parameters.Add(AO.ON.bbQ(11568) + column.ColumnName + AO.ON.bbQ(36824), 
                _GetNativeType(column.DataType), column.MaxLength, column.ColumnName); 
				par.SourceVersion = DataRowVersion.Original;
				bFirst = false;
				}
			cmd.CommandText = sqlbuider.ToString();
			}


		// map data type from database to native type... (Access Data Table)
		private OdbcType _GetNativeType(Type t)
			{
			OdbcType typeNative = OdbcType.NVarChar;
			// Matching uses the lowercased Type.Name, without the namespace. A type matching none
			// of the names keeps the NVarChar default.
			string typeName = t.Name.ToLower();
			if (typeName == AO.ON.bbQ(36930))
				typeNative = OdbcType.Bit;
			else if (typeName == AO.ON.bbQ(36978))
				typeNative = OdbcType.NVarChar;
			else if (typeName == AO.ON.bbQ(37010))
				typeNative = OdbcType.SmallInt;
			else if (typeName == AO.ON.bbQ(16204) || typeName == AO.ON.bbQ(37024))
				typeNative = OdbcType.Int;
			else if (typeName == AO.ON.bbQ(36942) || typeName == AO.ON.bbQ(37038))
				typeNative = OdbcType.BigInt;
			else if (typeName == AO.ON.bbQ(36954))
				typeNative = OdbcType.TinyInt;
			else if (typeName == AO.ON.bbQ(37066))
				typeNative = OdbcType.DateTime;
			else if (typeName == AO.ON.bbQ(36994))
				typeNative = OdbcType.Double;
			else if (typeName == AO.ON.bbQ(37052))
				typeNative = OdbcType.Real;
			else if (typeName == AO.ON.bbQ(36966))
				typeNative = OdbcType.Char;
			else if (typeName == AO.ON.bbQ(37086))
				typeNative = OdbcType.Time;

			return typeNative;
			}
		#endregion


		#region Rescan

		// rescan...
		public override void Rescan(RescanHelper rescanHelper)
            {
			// reset the current search...
			lock (_filteredTracks)
				{
				// The filter is cleared before the busy check, so a call ignored because a rescan
				// is already running still resets the current search.
				_filterExpression = string.Empty;
				_filteredTracks.Clear();
				} 

			// process busy ?
			if (LT3)
				return; 

			// rescan in work...
			LT3 = true; 

			// canceled ?
			UTF = false; 
			// LT3 serves as the busy flag and UTF as the cancel flag. Because the catch swallows
			// everything, LT3 is cleared at the end even if building the key name throws.
			try
				{
				string s = string.Format(AO.ON.bbQ(37106), Application.CompanyName, Application.ProductName, Application.ProductVersion); 
				try
					{
					// A value named after this library's Filename is written under a key built
					// from company, product and version. It exists only while the rescan runs, so
					// if the process ends mid-rescan the value stays behind.
					using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(s))
						{
						key.SetValue(Filename, true, Microsoft.Win32.RegistryValueKind.Unknown);
						} 
					} 
				catch
					{ } 
				try
					{
					// Exceptions from the rescan are swallowed so that the registry value is still
					// removed below.
					_RescanLibrary(rescanHelper);
					} 
				catch
					{ } 
				try
					{
					using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(s))
						{
						// Passing false means a value that is already missing raises no error.
						key.DeleteValue(Filename, false);
						} 
					} 
				catch
					{ }
				}
			catch
				{ } 

			// _dtLastRefresh is set even when the rescan was canceled or failed.
			_dtLastRefresh = DateTime.Now;
			LT3 = false;
			}


		// cancel rescan...
		public override void CancelRescan()
            {
			// scanning..? Cancel it...
			if (LT3)
				{
				// Does nothing unless a rescan is running. _RescanLibrary also clears _isModified
				// and skips saving when it sees UTF set.
				_isModified = false;
				UTF = true;
				}
			}


		// trigger db auto save...
		private async void AutoSaveDB()
			{
			// process busy ?
			if (kTz)
				return;

			// rescan in work...
			kTz = true;

			// disable the tag universe [one time / scan]
			Interlocked.Increment(ref MediaEntryComparer._suppressCompareTAGReading);

			// UI
			xP.Ga.MainForm.SetBusy(true);

			// preparing...
			int numRead = 0;
			// The worker lambda captures these counters, and the log reads them only after the
			// await, so it sees their final values.
			int numChanged = 0;
			int numFolderIssues = 0;

			// modified...
			_isModified = true;
			if (!NeverReadTAGs)
				{
				// read all...
				await Task.Run(() =>
				{
					try
					{
						// Entries are walked from the end. Failures are swallowed per entry, so
						// one bad file does not stop the pass.
						for (int i = tracks.Count - 1; i >= 0; i--)
						{
							try
							{
								MediaEntry me = tracks[i];
								numRead++;

								// Only local audio entries with empty TAGs are examined. A missing
								// file counts as a folder issue, and a file not written since
								// TAGsLastRead is left alone.
								if (me.IsAudioFile && me.IsEmptyTAGs && !me.IsURL)
								{
									FileInfo fileinfo = new FileInfo(me.Filename);
									if (fileinfo.Exists)
									{
										// read TAGs only if TAGs have changed...
										if (fileinfo.LastWriteTime > me.TAGsLastRead)
										{
										try
										{
											if (me.IsAudioFile && !me.IsURL)
											{
												me.ResetAll(true);
												me.GetTagInfo(true, 0);
											}
											else if (me.IsEmbeddedPlaylist)
											{
												// process to get TAG info...
												TimeSpan len = TimeSpan.Zero;
												int count = 0;
												string title = string.Empty;
												if (PlayerHelper.GetPlaylistInfo(me.Filename, ref len, ref count, ref title))
												{
													me.TAGs = new Un4seen.Bass.AddOn.Tags.TAG_INFO(me.Filename, false);
													me.Duration = len;
													me.Title = title;
													me.Artist = string.Empty;
													me.Album = string.Format(AO.ON.bbQ(23724), count);
												}
											}
										}
										catch { }

										// Counts every entry whose file was newer, even when
										// reading threw.
										numChanged++;
										}
									}
									else
									{
										// possibly the folder (drive) isn't connected.
										numFolderIssues++;
									}
								}
							}
							catch { }
						}
					}
					catch { }
				});

				// log...
				if (ProppFrexx_ONAIR.DebugLogger != null)
					ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(297232), Name, numRead, numChanged, numFolderIssues));
				} 
				
			// autosave for small folder libs
            try
            {
				// Runs only after the worker task has gone through all entries.
				if (IsFolderLib || IsAutoSaveSupported)
					Save();
            } 
            catch {}
            			
			// enable the sort of the tag universe [Async block completed]
			Interlocked.Decrement(ref MediaEntryComparer._suppressCompareTAGReading);
			// The decrement balances the increment taken at the start. When it brings the counter
			// to 0, CompareExchange then sets it to -1.
			Interlocked.CompareExchange(ref MediaEntryComparer._suppressCompareTAGReading, -1, 0); 
							
			// done...
			kTz = false;
			xP.Ga.MainForm.SetBusy(false);
			}


		// re-reads the TAGs of all entries and reports the result...
		private void _RescanLibrary(RescanHelper rescanHelper)
			{
			// UI
			xP.Ga.MainForm.SetBusy(true);

			// preparing...
			int numRead = 0;
			int numChanged = 0;
			int numFolderIssues = 0;

			// modified...
			_isModified = true;
			// With NeverReadTAGs set, the loop is skipped and all counts stay 0, but the save and
			// result steps still run.
			if (!NeverReadTAGs)
				{
				try
					{
					for (int i = tracks.Count - 1; i >= 0; i--)
						{
						// canceled by the user ?
						if (UTF)
							break;
						try
							{
							MediaEntry me = tracks[i];
							// numRead counts every visited entry, including the URLs and non-audio
							// entries skipped just below.
							numRead++;

							if ((!me.IsAudioFile && !me.IsEmbeddedPlaylist) || me.IsURL)
								continue;

							FileInfo fileinfo = new FileInfo(me.Filename);
							if (fileinfo.Exists)
								{
								// read TAGs only if TAGs have changed or re-reading is forced...
								if (fileinfo.LastWriteTime > me.TAGsLastRead || rescanHelper.ForceTAGReReading)
									{
									// In background mode the entry is only prepared and queued to
									// TagReader2. Existing TAGs get a proppfrexx marker chosen by
									// RemoveTAGDataOnly, otherwise the entry is reset; playlists
									// are queued unchanged.
									if (xP.Ga.Config.TAGReadingInBackground)
										{
										if (me.IsAudioFile && !me.IsURL)
											{
											if (me.TAGs != null)
												me.TAGs.proppfrexx = rescanHelper.RemoveTAGDataOnly ? AO.ON.bbQ(16780) : AO.ON.bbQ(21548);
											else
												me.ResetAll(rescanHelper.RemoveTAGDataOnly);
											}
										ProppFrexx_ONAIR.TagReader2.Enqueue(me);
										}
									else
										{
										try
											{
											if (me.IsAudioFile && !me.IsURL)
												{
												me.ResetAll(rescanHelper.RemoveTAGDataOnly);
												me.GetTagInfo(true, 0);
												}
											else if (me.IsEmbeddedPlaylist)
												{
												// process to get TAG info...
												TimeSpan len = TimeSpan.Zero;
												int count = 0;
												string title = string.Empty;
												// For an embedded playlist, Duration and Title come
												// from the playlist, Artist is cleared and Album
												// holds the formatted entry count.
												if (PlayerHelper.GetPlaylistInfo(me.Filename, ref len, ref count, ref title))
													{
													me.TAGs = new Un4seen.Bass.AddOn.Tags.TAG_INFO(me.Filename, false);
													me.Duration = len;
													me.Title = title;
													me.Artist = string.Empty;
													me.Album = string.Format(AO.ON.bbQ(23724), count);
													}
												}
											}
										catch { }
										}
									// Counted whether queued or read now, and even if reading
									// threw. Example: 10 entries with 2 URLs, 3 newer files and 1
									// missing file give numRead 10, numChanged 3 and
									// numFolderIssues 1.
									numChanged++;
									}
								}
							else
								{
								// possibly the folder (drive) isn't connected.
								numFolderIssues++;
								}
							}
						catch { }
						}
					}
				catch { }
				}

			if (!UTF)
				{
				try
					{
					_removeUnknownEntries = true;
					// While the background queue still holds entries, saving is handed to
					// TagReader2 through SetSaveLibsOnEmpty, so the library is saved after the
					// queued reads. Otherwise it is saved now, if auto-save is supported.
					if (xP.Ga.Config.TAGReadingInBackground && ProppFrexx_ONAIR.TagReader2.Count > 0)
						ProppFrexx_ONAIR.TagReader2.SetSaveLibsOnEmpty();
					else if (IsAutoSaveSupported)
						Save();
					}
				catch { }
				}
			else
				{
				// On cancel nothing is saved and the library is not left marked modified.
				_isModified = false;
				}

			xP.Ga.MainForm.SetBusy(false);

			// result...
			if (UTF)
				{
				rescanHelper.ResultCaption = AO.ON.bbQ(37164);
				rescanHelper.ResultMessage = string.Format(AO.ON.bbQ(37202), rescanHelper.LibName);
				}
			else
				{
				// The message receives the library name, the time elapsed since RescanStarted and
				// the three counts. An extra fragment is added when more than 5 entries are still
				// queued.
				rescanHelper.ResultMessage = string.Format(AO.ON.bbQ(37260), rescanHelper.LibName, DateTime.Now - rescanHelper.RescanStarted, numRead, numFolderIssues, numChanged, ProppFrexx_ONAIR.TagReader2.Count > 5 ? AO.ON.bbQ(37496) : string.Empty);
				}
			// NumTAGsRead holds the entries found changed, not the entries visited.
			rescanHelper.NumTAGsRead = numChanged;
			}
		#endregion
		}
	}
