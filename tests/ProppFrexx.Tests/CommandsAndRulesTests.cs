/*
 * Tests printing, track event commands, restriction rules, rule-set editing and control commands,
 * partly by driving real WinForms dialogs from the test thread. OnNextForms queues actions for
 * dialogs that open later, and Field and Call reach private members by reflection. Click and Press
 * simulate button clicks. Each test gets its own temporary folder, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ProppFrexx.Printing;
using ProppFrexx.RemoteControl;
using Un4seen.Bass.AddOn.Tags;
using Xunit;

namespace ProppFrexx.Tests
{
	// Print, track commands and rule sets (jobs 18, 19, 21). The rule-set list is static: these tests stay in one class.
	public class CommandsAndRulesTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance per test, so each test gets a fresh, uniquely named folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "pf-rules-" + Guid.NewGuid().ToString("N"));

		public CommandsAndRulesTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		/// <summary>
		/// Matches the field by exact name, public or not. A wrong name fails with a null reference
		/// rather than a clear message.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		/// <summary>
		/// Finds a non-public instance method by the runtime types of the arguments. A null
		/// argument is treated as object, so okay_Click(null, EventArgs.Empty) still resolves.
		/// </summary>
		static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a?.GetType() ?? typeof(object)).ToArray(), null).Invoke(o, args);
		/// <summary>
		/// Depth-first walk that yields each control before its children.
		/// </summary>
		static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
		/// <summary>
		/// Matches the exact text, mnemonic included, so the OK button is found as "&amp;OK".
		/// </summary>
		static void Click(Control root, string text) => All(root).OfType<Button>().First(b => b.Text == text && b.Visible).PerformClick();
		// An editor's own button (drawn as a label), found by its tag.
		static void Press(Control edit, string tag) => Call(edit.Controls.OfType<Label>().First(l => (l.Tag as DevExpress.XtraEditors.Controls.EditorButton)?.Tag as string == tag), "OnClick", EventArgs.Empty);

		// Runs each action on the next form this thread shows (dialogs, message boxes), from that form's message loop.
		static void OnNextForms(params Action<Form>[] acts)
		{
			// Forms already open are put in seen first, so none of them is ever picked as the
			// "next" form.
			var queue = new Queue<Action<Form>>(acts);
			var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// Takes the most recently opened visible form not yet handled. The InvokeRequired
				// filter keeps out forms owned by other threads.
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !x.InvokeRequired && !seen.Contains(x));
				if (f == null) return;
				seen.Add(f);
				// The timer stops before the last action is dequeued, so it goes quiet once every
				// action has been handed out.
				if (queue.Count == 1) timer.Stop();
				// BeginInvoke posts the action to the new form's own message loop. A ShowDialog
				// call in the test therefore blocks while its dialog is driven and returns once
				// the action closes it.
				f.BeginInvoke(queue.Dequeue(), f);
			};
			timer.Start();
		}

		[Fact]
		public void PrintPreviewGetsTheControlWithHeaderAndFooter()
		{
			using (var host = new Form())
			using (var tree = new TreeList())
			{
				host.Controls.Add(tree);
				tree.Columns.Add(new TreeListColumn { Caption = "Title", VisibleIndex = 0 });
				tree.AppendNode(new object[] { "Night Song" }, null);
				PrintingSystem seen = null;
				string title = null;
				// The preview form is captured and closed from inside its own loop, which lets
				// ShowPrintPreview return.
				OnNextForms(f => { seen = ((PrintPreviewRibbonFormEx)f).PrintingSystem; title = f.Text; f.Close(); });
				PrintManager.ShowPrintPreview(tree, host, true, false, "Songs", new[] { "Head" }, new[] { "Foot" });
				Assert.Equal("ProppFrexx Tagger - Songs", title);
				PrintableComponentLink link = seen.Links.Single();
				Assert.Same(tree, link.Component);
				Assert.True(link.Landscape);
				Assert.Equal(new[] { "Head" }, ((PageHeaderFooter)link.PageHeaderFooter).Header.Content);
				Assert.Equal(new[] { "Foot" }, ((PageHeaderFooter)link.PageHeaderFooter).Footer.Content);
			}
		}

		[Fact]
		public void TrackEventCommandsStoreCommandsAndSoundbedWithTheTrack()
		{
			var entry = new MediaEntry(Path.Combine(dir, "a.wav"), "a", TimeSpan.FromSeconds(5)) { EntryType = MediaEntryType.Music };
			entry.AddEventEntry(-3d, TrackEventType.ExecuteCommand, "STOP_AUTOMATION");
			entry.AddEventEntry(-5d, TrackEventType.SoundBed, new EventEntrySoundbed(0.5f, Path.Combine(dir, "bed.wav")));
			using (var tec = new TrackEventCommands(entry))
			{
				Assert.Equal("STOP_AUTOMATION", tec.CommandStopping);
				// A sound bed volume of 0.5 reads back in decibels: 20·log10(0.5) ≈ -6.02.
				Assert.Equal(-6.02, tec.SoundbedAttenuation, 2);
				tec.Show();
				Application.DoEvents();
				var loading = Field<Control>(tec, "textControlCommandLoading");
				loading.Text = "PLAYER_VOLUME -6";
				// Two dialogs are expected in order: the command builder, where NEXT_TRACK is
				// added to the existing text, then a message box answered No.
				OnNextForms(b => { Field<Control>(b, "actionBox").Text = "NEXT_TRACK"; Click(b, "Add"); Click(b, "&OK"); },
					box => Click(box, "No"));
				Press(loading, "cmd");
				Assert.Equal("PLAYER_VOLUME -6" + Environment.NewLine + "NEXT_TRACK", loading.Text);
				// With the file name cleared, okay_Click drops the sound bed entry at -5, as the
				// round trip below checks.
				Field<Control>(tec, "buttonFilename").Text = string.Empty;
				Call(tec, "okay_Click", null, EventArgs.Empty);
				tec.Hide();
			}
			// A fresh entry read from the saved metadata string shows what actually persists: the
			// loading commands at -2, the stopping command at -3, and nothing at -4 or -5.
			var back = new MediaEntry(entry.Filename, "a", TimeSpan.FromSeconds(5)) { EntryType = MediaEntryType.Music };
			Assert.True(back.ReadMetaDataFromString(entry.SaveMetaDataToString(Encoding.UTF8, true, false), new TAG_INFO()));
			Assert.Equal("PLAYER_VOLUME -6" + Environment.NewLine + "NEXT_TRACK", back.GetEventEntry(-2d).Data);
			Assert.Equal("STOP_AUTOMATION", back.GetEventEntry(-3d).Data);
			Assert.Null(back.GetEventEntry(-4d));
			Assert.Null(back.GetEventEntry(-5d));
		}

		[Fact]
		public void RuleSetEditorNewCopyDeleteSavesTheListFile()
		{
			string file = Path.Combine(dir, "PFRestrictionRuleSets.xml");
			// The file starts with a single rule set, Weekend, holding one rule.
			File.WriteAllText(file, "<profile><section name=\"Weekend\"><entry name=\"Rule1\">00:00:00|00:00:00|65|0|0001-01-01|0001-01-01|True|z0</entry></section></profile>");
			PFConfig config = xP.Ga.Config;
			string saved = config.ConfigFilePFRRuleSets;
			// The config object is shared, so its rule-set path is restored in finally even if an
			// assertion fails.
			config.ConfigFilePFRRuleSets = file;
			try
			{
				using (var editor = new RuleSetEditor())
				{
					editor.Show();
					var names = Field<TreeList>(editor, "treeListRuleSets");
					Assert.Equal("Weekend", names.Nodes[0][Field<TreeListColumn>(editor, "treeListColumnName")]);
					Form list = null;
					string answer = null;
					OnNextForms(e =>
						{
							list = e;
							// The '|' in the typed name comes back as a space, since the saved
							// list holds "Morning Show".
							Field<Control>(e, "textEditName").Text = "Morning|Show";
							Click(e, "Add");
							Click(e, "Add");
							var rows = Field<TreeList>(e, "treeListRules");
							// F2 on the cell opens its editor, the typing goes into it, Enter posts it.
							void Type(int row, string column, Action<DevExpress.XtraEditors.BaseEdit> typing)
							{
								rows.FocusedNode = rows.Nodes[row];
								rows.FocusedColumn = Field<TreeListColumn>(e, column);
								Call(rows, "OnKeyDown", new KeyEventArgs(Keys.F2));
								var cell = rows.Controls.OfType<DevExpress.XtraEditors.BaseEdit>().Last();
								typing(cell);
								Call(cell, "OnKeyDown", new KeyEventArgs(Keys.Enter));
							}
							Type(0, "columnTimeStart", c => ((Control)c).Text = "06:00:00");
							Type(0, "columnTimeEnd", c => ((Control)c).Text = "10:00:00");
							Type(0, "columnDateStart", c => { });
							// Saturday|Sunday is stored as 65, which is the days field of the
							// second saved rule.
							Type(1, "columnDays", c => c.EditValue = PFRDayOfWeek.Saturday | PFRDayOfWeek.Sunday);
							// The preview date is a Saturday at 08:30, and the message box answer
							// checked below is "Match Found".
							Field<DateTimePicker>(e, "dateEditPreview").Value = new DateTime(2024, 3, 2, 8, 30, 0); // a Saturday
							Press(Field<Control>(e, "dateEditPreview"), "Preview");
						},
						box => { answer = box.Text; Click(box, "OK"); Click(list, "OK"); });
					Click(editor, "&New...");
					Assert.Equal("Match Found", answer);
					// The name dialog is accepted and the editor that follows is cancelled, yet
					// "Copy" still appears in the saved list with the new set's two rules.
					OnNextForms(n => { Field<TextBox>(n, "name").Text = "Copy"; Click(n, "OK"); }, e => Click(e, "Cancel"));
					Click(editor, "Copy...");
					names.FocusedNode = names.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().First(x => (string)x[Field<TreeListColumn>(editor, "treeListColumnName")] == "Weekend");
					// Deleting Weekend leaves exactly "Copy" and "Morning Show", in that order.
					Click(editor, "&Delete");
					editor.Close();
				}
				PFRestriction.LoadRuleSetList(file);
				Assert.Equal(new[] { "Copy", "Morning Show" }, PFRestriction.RuleSetList.Keys);
				Assert.Equal(new[] { "06:00:00|10:00:00|0|0|0001-01-01|0001-01-01|True|z0", "00:00:00|00:00:00|65|0|0001-01-01|0001-01-01|True|z0" },
					PFRestriction.GetRuleSet("Copy").Rules.Select(r => r.ToStringConfig()));
			}
			finally
			{
				config.ConfigFilePFRRuleSets = saved;
			}
		}

		[Theory]
		[InlineData("22:00:00|02:00:00|65|2048|2024-12-20|2025-01-06|False|Morning|Weekend|z3")]
		[InlineData("00:00:00|00:00:00|65|0|0001-01-01|0001-01-01|True|z0")]
		public void TagEditorShowsAndGivesBackTheTrackRestriction(string restriction)
		{
			// The restriction strings round-trip unchanged through the tag editor, including one
			// with rule-set names and a z3 suffix.
			var entry = new MediaEntry(Path.Combine(dir, "t.doc"), "t", TimeSpan.Zero) { TAGs = new TAG_INFO { pfrestrictions = restriction } };
			using (var editor = new TAGEditor(entry))
				Assert.Equal(restriction, Call(editor, "GetRestrictionConfig"));
		}

		/// <summary>
		/// The fields are start and end time, days, months, a date range, and a flag. Ranges wrap
		/// past midnight (22:00 to 02:00 matches 01:00 but not 03:00), the end time is exclusive
		/// (10:00 doesn't match 08:00 to 10:00), and an end of 00:00 runs to midnight. With True,
		/// the date range ignores the year. With False, it is absolute, and an empty end leaves it
		/// open. A rule with nothing set matches nothing.
		/// </summary>
		[Theory]
		[InlineData("08:00:00|10:00:00|0|0||", "2024-03-04 09:00", true)]
		[InlineData("08:00:00|10:00:00|0|0||", "2024-03-04 10:00", false)]
		[InlineData("22:00:00|02:00:00|0|0||", "2024-03-04 01:00", true)]
		[InlineData("22:00:00|02:00:00|0|0||", "2024-03-04 03:00", false)]
		[InlineData("22:00:00|00:00:00|0|0||", "2024-03-04 23:59", true)]
		[InlineData("22:00:00|02:00:00|2|0||", "2024-03-04 12:00", true)]
		[InlineData("00:00:00|00:00:00|65|0||", "2024-03-10 12:00", true)]
		[InlineData("00:00:00|00:00:00|65|0||", "2024-03-11 12:00", false)]
		[InlineData("00:00:00|00:00:00|0|2048||", "2024-12-01 12:00", true)]
		[InlineData("00:00:00|00:00:00|0|2048||", "2024-11-30 12:00", false)]
		[InlineData("00:00:00|00:00:00|0|0|2024-12-20|2025-01-06|True", "2031-01-02 12:00", true)]
		[InlineData("00:00:00|00:00:00|0|0|2024-12-20|2025-01-06|True", "2031-06-01 12:00", false)]
		[InlineData("00:00:00|00:00:00|0|0|2024-12-20|2025-01-06|False", "2025-01-02 12:00", true)]
		[InlineData("00:00:00|00:00:00|0|0|2024-12-20|2025-01-06|False", "2026-01-02 12:00", false)]
		[InlineData("00:00:00|00:00:00|0|0|2024-12-20||False", "2030-01-02 12:00", true)]
		[InlineData("00:00:00|00:00:00|0|0||", "2024-03-04 12:00", false)]
		public void RestrictionMatchesItsTimeDayMonthAndDateRules(string config, string at, bool matches)
		{
			Assert.Equal(matches, PFRestriction.FromStringConfig(config).Matches(DateTime.Parse(at), null));
		}

		[Fact]
		public void RuleSetMatchesOnlyWhenAllRulesDoAndLiftsATrackRestriction()
		{
			// A set matches only when each of its rules does: Sunday 08:00 matches, Sunday 13:00
			// misses the time rule, and Monday misses the day rule.
			var weekendMornings = new PFRRuleSet();
			weekendMornings.Rules.Add(PFRestriction.FromStringConfig("00:00:00|00:00:00|65|0||"));
			weekendMornings.Rules.Add(PFRestriction.FromStringConfig("06:00:00|12:00:00|0|0||"));
			PFRestriction.AddorReplaceRuleSet("Weekend mornings", weekendMornings);
			Assert.True(weekendMornings.Matches(new DateTime(2024, 3, 10, 8, 0, 0), null));
			Assert.False(weekendMornings.Matches(new DateTime(2024, 3, 10, 13, 0, 0), null));
			Assert.False(weekendMornings.Matches(new DateTime(2024, 3, 11, 8, 0, 0), null));
			// The track names a missing set "Gone" and "Weekend mornings". It is blocked while
			// that set matches, and once the set is removed it no longer matches on Monday either.
			var track = PFRestriction.FromStringConfig("00:00:00|00:00:00|0|0|||True|Gone|Weekend mornings|z0");
			Assert.False(track.Matches(new DateTime(2024, 3, 10, 8, 0, 0), null));
			Assert.True(track.Matches(new DateTime(2024, 3, 11, 8, 0, 0), null));
			Assert.True(PFRestriction.RemoveRuleSet("Weekend mornings"));
			Assert.False(track.Matches(new DateTime(2024, 3, 11, 8, 0, 0), null));
		}

		[Fact]
		public void RestrictionConfigRoundTripsAndRejectsShortStrings()
		{
			// The 13:00 time on the start date isn't kept, since only the date is written, and
			// NoRepeatDays 7 becomes the z7 suffix.
			var r = new PFRestriction(TimeSpan.FromHours(6), TimeSpan.Zero, PFRDayOfWeek.Friday, PFRMonthOfYear.May, new DateTime(2024, 5, 1, 13, 0, 0), new DateTime(2024, 5, 31), false) { NoRepeatDays = 7 };
			r.RuleSets.Add("A");
			r.RuleSets.Add("B");
			string config = r.ToStringConfig();
			Assert.Equal("06:00:00|00:00:00|32|16|2024-05-01|2024-05-31|False|A|B|z7", config);
			Assert.Equal(config, PFRestriction.FromStringConfig(config).ToStringConfig());
			Assert.Equal(string.Empty, new PFRestriction().ToStringConfig());
			// Too few fields give null, while fields present but unparsable give an empty
			// restriction.
			Assert.Null(PFRestriction.FromStringConfig("08:00|10:00|0|0|"));
			Assert.Null(PFRestriction.FromStringConfig(null));
			Assert.True(PFRestriction.FromStringConfig("late|x|y|z|2024-13-01|never").IsEmpty);
		}

		[Fact]
		public void RuleSetListWithoutAFileIsKeptInMemoryOnly()
		{
			PFRestriction.AddorReplaceRuleSet("Unsaved", new PFRRuleSet());
			// Saving with an empty path leaves the in-memory list intact, and loading a missing
			// file clears it.
			PFRestriction.SaveRuleSetList(string.Empty);
			Assert.NotNull(PFRestriction.GetRuleSet("Unsaved"));
			PFRestriction.LoadRuleSetList(Path.Combine(dir, "missing.xml"));
			Assert.Empty(PFRestriction.RuleSetList);
		}

		[Fact]
		public void ControlCommandParsesFormatsAndRefusesEmptyMessages()
		{
			// The first token is the action and the rest, trimmed, is the parameter. An unknown
			// action name gives action -1 and still prints back as written.
			var cmd = new ControlCommand("PLAYER_VOLUME   -6 %AB2036  ");
			Assert.Equal("PLAYER_VOLUME", cmd.ActionString);
			Assert.Equal("-6 %AB2036", cmd.Parameter);
			Assert.Equal(-1, (int)cmd.Action);
			Assert.Equal("PLAYER_VOLUME -6 %AB2036", cmd.ToString());
			// Blank and whitespace-only lines are dropped, and empty input gives null rather than
			// an empty list.
			List<ControlCommand> list = ControlCommand.FromMessages("A 1" + Environment.NewLine + Environment.NewLine + "   " + Environment.NewLine + "B");
			Assert.Equal("A 1" + Environment.NewLine + "B", ControlCommand.ToString(list));
			Assert.Null(ControlCommand.FromMessages(string.Empty));
			// The typed constructor joins its values with '|': True for the bool, hh:mm:ss for the
			// TimeSpan, and a sortable timestamp for the DateTime.
			Assert.Equal("7|2.5|True|00:01:30|2024-03-04T08:30:00|x", new ControlCommand((CommandAction)(-1), 7, 2.5, true, TimeSpan.FromSeconds(90), new DateTime(2024, 3, 4, 8, 30, 0), "x").Parameter);
			Assert.Equal("message", Assert.Throws<ArgumentException>(() => new ControlCommand("  ")).ParamName);
		}

		[Fact]
		public void ReplaceParameterFillsTrackMacrosAndEnvironmentVariables()
		{
			var entry = new MediaEntry(Path.Combine(dir, "Night Song.wav"), "Night Song", TimeSpan.Zero) { Artist = "The Testers", Title = "Night Song" };
			// The variable is set for the whole process and not cleared after the test.
			Environment.SetEnvironmentVariable("PF_J9B_STATION", "Radio X");
			Assert.Equal("The Testers - Night Song on Radio X", CommandDispatcher.ReplaceParameter("%AB2036 - %AB2035 on %PF_J9B_STATION%", entry));
			// An unknown macro code is replaced with nothing, leaving only the '|'.
			Assert.Equal("Night Song.wav|", CommandDispatcher.ReplaceParameter("%AB2028%|%QQ9999", entry));
			Assert.Equal("no macros", CommandDispatcher.ReplaceParameter("no macros", entry));
			// with a regex match as the data, its groups fill the group and divisor placeholders
			Assert.Equal("b-2", global::xP.Glob.ExpandPlaceholders("%C9A86F[1]%9BC1A8-%9EA836[2].5%E232E8", System.Text.RegularExpressions.Regex.Match("b 1", @"(\w) (\d)")));
		}
	}
}
