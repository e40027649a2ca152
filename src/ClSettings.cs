/*
 * Holds the window and option state that is persisted, plus a generic XML load/save helper. Save
 * writes a class instance to a file with XmlSerializer and Load reads it back, so both calls must
 * use the same type T.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.IO;

namespace GaldaRen {
	[Serializable]
	[XmlRoot("GaldaRen.ClSettings")]
	public class ClSettings {

		[XmlElement("Saved")]
		public bool Saved{ get; set; }
		
		[XmlElement("WindowLocation")]
		public Point WindowLocation{ get; set; }
		
		[XmlElement("WindowSize")]
		public Size WindowSize{ get; set; }
		
		[XmlElement("ComboLayerText")]
		public string ComboLayerText{ get; set; }
		
		[XmlElement("ComboFormatText")]
		public string ComboFormatText{ get; set; }
		
		[XmlElement("ComboWeekdayText")]
		public string ComboWeekdayText{ get; set; }

		[XmlElement("ToMoveChecked")]
		public bool ToMoveChecked{ get; set; }
		
		[XmlElement("OutDirText")]
		public string OutDirText{ get; set; }

		[XmlElement("ToIsolateChecked")]
		public bool ToIsolateChecked{ get; set; }
		
		[XmlElement("IsolateText")]
		public string IsolateText{ get; set; }

		[XmlElement("ToDoNothing")]
		public bool ToDoNothing{ get; set; }
		
		[XmlElement("ToIsolate")]
		public bool ToIsolate{ get; set; }
		
		[XmlElement("ToDivByCrtDate")]
		public bool ToDivByCrtDate{ get; set; }
		
		[XmlElement("ToDivByModDate")]
		public bool ToDivByModDate{ get; set; }

		[XmlElement("FolderIsolate")]
		public string FolderIsolate{ get; set; }
		
		[XmlElement("SuffixForCrtDate")]
		public string SuffixForCrtDate{ get; set; }
		
		[XmlElement("SuffixForModDate")]
		public string SuffixForModDate{ get; set; }
		
		[XmlElement("OffsetDateOrigin")]
		public bool OffsetDateOrigin{ get; set; }


		/// <summary>
		/// These indexes are not written to the file, so after Load they keep the int default of 0
		/// until set.
		/// </summary>
		[XmlIgnore]
		public int IndexOfLayer{ get; set; }
		
		[XmlIgnore]
		public int IndexOfDateFormat{ get; set; }
		
		[XmlIgnore]
		public int IndexOfWeekdayFormat{ get; set; }
	}

	public class ClSettingsProvider {
		/// <summary>
		/// Returns null if the root cannot be cast to T. A missing file throws, because
		/// FileMode.Open does not create one.
		/// </summary>
		public static T Load<T> (string filePath) where T:class {
			T result = null;

			XmlSerializer serializer = new XmlSerializer(typeof(T));
			System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
			// A file containing a DOCTYPE makes the reader throw, and the null resolver stops any
			// external resource from being fetched.
			readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
			readerSettings.XmlResolver = null;
			using (FileStream stream = new FileStream(filePath, System.IO.FileMode.Open))
			using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stream, readerSettings)) {
				result = (serializer.Deserialize(xmlReader) as T);
			}

			return result;
		}

		/// <summary>
		/// XmlWriter.Create creates the file or overwrites an existing one.
		/// </summary>
		public static void Save<T> (string filePath, T obj) where T:class {
			XmlSerializer serializer = new XmlSerializer(typeof(T));

			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.OmitXmlDeclaration = false;
			
			// Disposing the writer flushes the serialized XML to disk.
			using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(filePath, settings)) {
				serializer.Serialize(xmlWriter, obj);
			}
		}
	}
}
