/*
 * Describes one text replacement: DoMap replaces every occurrence of Value in a string with
 * Content. The constructor runs both arguments through the same table of fixed input spellings, so
 * either side accepts the same special spellings. Anything not in the table is kept as given.
 */
namespace ProppFrexx.ImportExport {
	using System;
	public class ImportExportFieldMapping {
		public string Value;
		public string Content;
		public ImportExportFieldMapping() {
			global::Ek.YJ.TnqDxz();
			this.Value = string.Empty;
			this.Content = string.Empty;
		}
		public ImportExportFieldMapping(string value, string content) {
			global::Ek.YJ.TnqDxz();
			this.Value = string.Empty;
			this.Content = string.Empty;
			if (string.IsNullOrEmpty(value)) {
				this.Value = string.Empty;
			} else if (value == global::AO.ON.bbQ(293590) || value == global::AO.ON.bbQ(293610)) {
				this.Value = global::AO.ON.bbQ(43764);
			} else if (value == global::AO.ON.bbQ(59850)) {
				this.Value = global::AO.ON.bbQ(194);
			} else if (value == global::AO.ON.bbQ(59868)) {
				this.Value = global::AO.ON.bbQ(63134);
			} else if (value == global::AO.ON.bbQ(59882)) {
				this.Value = global::AO.ON.bbQ(202);
			} else if (value == global::AO.ON.bbQ(293626)) {
				this.Value = global::AO.ON.bbQ(63168);
			} else if (value == global::AO.ON.bbQ(293640)) {
				this.Value = global::AO.ON.bbQ(63266);
			} else if (value == global::AO.ON.bbQ(293652)) {
				this.Value = global::AO.ON.bbQ(63250);
			} else if (value == global::AO.ON.bbQ(293664)) {
				this.Value = global::AO.ON.bbQ(114);
			} else {
				this.Value = value;
			}
			if (string.IsNullOrEmpty(content)) {
				this.Content = string.Empty;
			} else if (content == global::AO.ON.bbQ(293590) || content == global::AO.ON.bbQ(293610)) {
				this.Content = global::AO.ON.bbQ(43764);
			} else if (content == global::AO.ON.bbQ(59850)) {
				this.Content = global::AO.ON.bbQ(194);
			} else if (content == global::AO.ON.bbQ(59868)) {
				this.Content = global::AO.ON.bbQ(63134);
			} else if (content == global::AO.ON.bbQ(59882)) {
				this.Content = global::AO.ON.bbQ(202);
			} else if (content == global::AO.ON.bbQ(293626)) {
				this.Content = global::AO.ON.bbQ(63168);
			} else if (content == global::AO.ON.bbQ(293640)) {
				this.Content = global::AO.ON.bbQ(63266);
			} else if (content == global::AO.ON.bbQ(293652)) {
				this.Content = global::AO.ON.bbQ(63250);
			} else if (content == global::AO.ON.bbQ(293664)) {
				this.Content = global::AO.ON.bbQ(114);
			} else {
				this.Content = content;
			}
		}
		/// <summary>
		/// An empty Value returns the input unchanged, since string.Replace does not accept an
		/// empty search string. Otherwise every ordinal match is replaced; with Value "-" and
		/// Content "_", "a-b-c" becomes "a_b_c".
		/// </summary>
		public string DoMap(string original) {
			if (string.IsNullOrEmpty(this.Value)) {
				return original;
			}
			return original.Replace(this.Value, this.Content);
		}
	}
}
