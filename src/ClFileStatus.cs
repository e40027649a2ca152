/*
 * Filesystem helpers that expand a dropped path into files and test the hidden attribute and
 * whether a directory exists.
 */
using System.Collections.Generic;
using System.IO;

namespace GaldaRen {
	/// <summary>
	/// ファイル・ディレクトリの状態
	/// </summary>
	public static class ClFileStatus {
		// ファイルはそれ自身，ディレクトリは配下の全ファイル
		public static IEnumerable<string> GetFilesRecursive(string path) {
			// A path that is neither a file nor a directory yields an empty array rather than an
			// error.
			if (File.Exists(path)) {
				return new string[] { path };
			}
			if (Directory.Exists(path)) {
				// AllDirectories includes the files of every nested subfolder.
				return Directory.GetFiles(path, "*", SearchOption.AllDirectories);
			}
			return new string[0];
		}

		public static bool IsHiddenFile(string path) {
			return (File.GetAttributes(path) & FileAttributes.Hidden) == FileAttributes.Hidden;
		}

		public static bool DirectoryDoNotExists(string path) {
			return !Directory.Exists(path);
		}
	}
}
