/*
 * A mutable list row holding a type mark, the source file path and a status text that the filing
 * step overwrites.
 */
namespace GaldaRen {
	/// <summary>
	/// リストの一行分（種別マーク，ファイルパス，状態）
	/// </summary>
	public class ClFileItem {
		public string fileType;
		public string filePath;
		public string result;

		public ClFileItem(string _fileType, string _filePath, string _result) {
			fileType = _fileType;
			filePath = _filePath;
			result   = _result;
		}
	}
}
