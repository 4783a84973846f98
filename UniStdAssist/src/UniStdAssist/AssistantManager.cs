/*
 * Builds one shared list of standards by scanning subfolders of the resource "Assistant"
 * directory. Each subfolder is named "<base>.<kind>" and holds "<base>.xml". Folders of kind TRF
 * go into a separate list, and all other kinds become entries of the manager itself. After the
 * scan, the device SDK is initialised and each TRF entry is linked to the unpaired standards that
 * share its name, with a flag array marking which links are in use. Lookups by directory name
 * check standards before TRF entries, and Reload clears both lists and scans again.
 */
namespace UniStdAssist
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	public class AssistantManager : List<assStandard>
	{

		static AssistantManager s_singleton = null;
		/// <summary>
		/// The instance is created on the first call, and its constructor runs the folder scan, so
		/// the first Get does the disk work.
		/// </summary>
		public static AssistantManager Get()
		{
			if (s_singleton == null)
			{
				s_singleton = new AssistantManager();
			}
			return s_singleton;
		}
		/// <summary>
		/// Reads only the first Standard element. Returns false if that element or its Name
		/// attribute is missing, or if the file cannot be opened or parsed; DateTime and
		/// ReleaseNote stay null when absent.
		/// </summary>
		public static bool TryOneXML(string xmlPath, out string name, out string dateTime, out string releaseInfo)
		{
			name = null;
			dateTime = null;
			releaseInfo = null;
			try
			{
				using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(xmlPath))
				{
					if (!reader.ReadToFollowing("Standard"))
					{
						return false;
					}
					if (reader["Name"] == null)
					{
						return false;
					}
					else
					{
						name = reader["Name"];
					}
					if (reader["DateTime"] != null)
					{
						dateTime = reader["DateTime"];
					}
					if (reader["ReleaseNote"] != null)
					{
						releaseInfo = reader["ReleaseNote"];
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		private AssistantManager()
		{
			this._load();
		}

		/// <summary>
		/// 1. scan the Assistant folder to find out all available standards
		/// 2. seek the same name pair. MRF and TRF
		/// </summary>
		private void _load()
		{
			string assistantDir = Path.Combine(RscManager.Get().RscPath, "Assistant");
			if (!Directory.Exists(assistantDir))
			{
				return;
			}
			foreach (string dir in Directory.GetDirectories(assistantDir))
			{
				if (dir.EndsWith("_bak"))
				{
					continue;
				}
				string dirName = Path.GetFileName(dir);
				// The last dot splits the name, so "A.B.TRF" gives the XML file "A.B.xml" and the
				// kind "TRF". Folders without a dot are skipped.
				int i = dirName.LastIndexOf('.');
				if (i < 0)
				{
					continue;
				}
				string xmlFileName = dirName.Substring(0, i) + ".xml";
				string xml_path = Path.Combine(dir, xmlFileName);
				string strName;
				string strDateTime;//datetime str read from xml
				string releaseInfo;//release info str read from xml
				if (AssistantManager.TryOneXML(xml_path, out strName, out strDateTime, out releaseInfo))
				{
					// Only the exact, case-sensitive suffix "TRF" makes a TRF entry; any other
					// suffix counts as a standard.
					if (dirName.Substring(i + 1) == "TRF")
					{
						assStandard tf = new assStandard(xml_path, strName, true, strDateTime, releaseInfo, false);
						if (TRF_list == null)
						{
							TRF_list = new List<assStandard>();
						}
						TRF_list.Add(tf);
					}
					else
					{
						assStandard st = new assStandard(xml_path, strName, false, strDateTime, releaseInfo, false);
						this.Add(st);
					}
				}
			}
			// This runs before pairing, which reads each standard's SDK connection state.
			DeviceSDKManager.Get().InitSDK();
			//seek pairs
			if (TRF_list != null)
			{
				foreach (var trf in TRF_list)
				{
					assStandard[] matches = new assStandard[16];
					int count = 0;
					// Only standards not yet claimed by an earlier TRF are matched, so each
					// standard pairs with at most one TRF.
					foreach (var standard in this)
					{
						if (standard.WithTRF == false)
						{
							if (standard.Name == trf.Name)
							{
								standard.WithTRF = true;
								matches[count++] = standard;
							}
						}
					}
					if (count > 0)
					{
						//try to find out which one to use
						trf.RefStandard = new assStandard[count];
						trf.RefStandardUsedArray = new bool[count];
						for (int i = 0; i < count; ++i)
						{
							trf.RefStandard[i] = matches[i];
							trf.RefStandardUsedArray[i] = true;
							//special for the two standards UTEC4080F and UTEC4080E use one SDK in current 
							if (i > 0 && matches[i].GetSDKName().Substring(0, 4) == matches[i - 1].GetSDKName().Substring(0, 4))
							{
								if (matches[i].SDK.IsConnected)
								{
									trf.RefStandardUsedArray[i - 1] = false;
									continue;
								}
								else if (matches[i - 1].SDK.IsConnected)
								{
									trf.RefStandardUsedArray[i] = false;
									continue;
								}
								int frame_count_pre = 0;
								string raw_path;
								if ((raw_path = matches[i - 1].GetUsrDir()) != null)
								{
									frame_count_pre = Directory.GetFiles(raw_path).Length;
								}
								int frame_count_now = 0;
								if ((raw_path = matches[i].GetUsrDir()) != null)
								{
									frame_count_now = Directory.GetFiles(raw_path).Length;
								}
								if (frame_count_now >= frame_count_pre)
								{
									trf.RefStandardUsedArray[i - 1] = false;
								}
								else
								{
									trf.RefStandardUsedArray[i] = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This stays null until a TRF folder is loaded, so every reader checks for null.
		/// </summary>
		public List<assStandard> TRF_list = null;
		/// <summary>
		/// Seek the standard with the directory name
		/// </summary>
		/// <param name="dirName"></param>
		/// <returns></returns>
		public assStandard FindStandard(string dirName)
		{
			assStandard ret = this.FindAssistant(dirName);
			if (ret == null)
			{
				ret = this.FindTRF(dirName);
			}
			return ret;
		}
		public assStandard FindAssistant(string dirName)
		{
			foreach (var standard in this)
			{
				if (standard.GetDirName() == dirName)
				{
					return standard;
				}
			}
			return null;
		}
		public assStandard FindTRF(string dirName)
		{
			if (TRF_list == null) return null;
			foreach (var standard in this.TRF_list)
			{
				if (standard.GetDirName() == dirName)
				{
					return standard;
				}
			}
			return null;
		}
		/// <summary>
		/// Both lists are emptied first so the scan does not duplicate entries.
		/// </summary>
		public void Reload()
		{
			if (this.TRF_list != null)
			{
				this.TRF_list.Clear();
				this.TRF_list = null;
			}
			this.Clear();
			this._load();
		}
		/// <summary>
		/// Returns null on success or the exception text if deleting the folder fails. The folder
		/// is deleted even when the standard is in neither list.
		/// </summary>
		public string RemoveStandard(assStandard standard)
		{
			if (this.Contains(standard))
			{
				//Attention! there still has association with TRF
				if (this.TRF_list != null)
				{
					foreach (var trf in this.TRF_list)
					{
						if (trf.RefStandard != null)
						{
							if (trf.RefStandard.Contains(standard))
							{
								// Removing a standard unloads every TRF that references it;
								// removing a TRF unloads all of its referenced standards.
								trf.Unload();
							}
						}
					}
				}
				this.Remove(standard);
			}
			else if (this.TRF_list != null && this.TRF_list.Contains(standard))
			{
				if (standard.RefStandard != null)
				{
					foreach (var std in standard.RefStandard)
					{
						std.Unload();
					}
				}
				this.TRF_list.Remove(standard);
			}
			try
			{
				Directory.Delete(standard.Dir, true);
			}
			catch (System.Exception e)
			{
				return e.ToString();
			}
			return null;
		}

		public int WithAssistCount()
		{
			int count = 0;
			foreach (var standard in this)
			{
				if (standard.WithTRF)
				{
					count++;
				}
			}
			return count;
		}
		/// <summary>
		/// Counts the standards with no paired TRF.
		/// </summary>
		public int WithoutAssistCount()
		{
			return this.Count - WithAssistCount();
		}
	}
}
