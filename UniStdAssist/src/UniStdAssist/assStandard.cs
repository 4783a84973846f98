/*
 * Loads a test standard from an XML definition and keeps it in memory: records of tests, each with
 * parameters, run steps and report items, plus a set of global parameters shared by all tests.
 * Load reads the XML forward-only in a fixed element order, turns each global parameter into a
 * wrapper registered by name in GlobalParamsDict, restores the user's saved overrides, and then
 * expands enumerations whose items depend on other global enumerations. The public setters change
 * one global, rewrite the whole override file and, for enumerations, re-expand dependants and
 * resync test report values. String helpers evaluate small arithmetic, boolean and conditional
 * expressions against the globals, and reference standards are loaded, unloaded and flagged as
 * used alongside this one.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;

using System.Xml;
using BriteLor;

namespace UniStdAssist {
	public class assStandard {
		public bool WithTRF;
		/// <summary>
		/// RefStandard and RefStandardUsedArray are parallel: entry i of the flag array says
		/// whether RefStandard[i] is in use. IsAssistantParam skips unused ones, WriteUnuseRefStd
		/// saves them by full name, and ResetUnuseRef marks all used before re-reading that file.
		/// </summary>
		public assStandard[] RefStandard;
		public bool[] RefStandardUsedArray;

		/// <summary>
		/// Stays null for TRF standards and for cloud-library standards, because the constructor
		/// returns or skips registration for both; CheckoutLicense branches on it.
		/// </summary>
		public assDeviceSDK SDK;
		public assRecord NoLicenseRecord;

		public string Name { get; protected set; }
		public DateTime Version { get; protected set;}
		public string ReleaseNote { get; protected set; }
		/// <summary>
		/// This string is also the line format of the unused-reference file, so changing it stops
		/// existing files from matching in ReadUnuseRefStd.
		/// </summary>
		public string GetFullName() {
			return Name + "[" + GetSDKName() + "]";
		}
		public assParamBase[] GlobalParams { get; protected set; }
		public assNodeBase[] PreRuns { get; protected set; }
		public assNodeBase[] PostRuns { get; protected set; }
		public assRecord[] Records { get; protected set; }
		
		public string XMLPath { get; protected set; }
		public bool IsTRF { get; protected set; }
		public string Dir { get; protected set; }

		/// <summary>
		/// dataTime that is null, empty or unparsable leaves Version at its default value; a null
		/// or empty release note becomes an empty string so callers never see null.
		/// </summary>
		public assStandard(string xmlPath, string name, bool isTRF,
			string dataTime, string releaseInfo,
			bool isCloudLib = false) {
			this.XMLPath = xmlPath;
			this.Name = name;
			this.IsTRF = isTRF;

			DateTime tempTime;
			if (dataTime != null && dataTime.Length > 0 &&
				DateTime.TryParse(dataTime, out tempTime)) {
				this.Version = tempTime;
			}

			if (!string.IsNullOrEmpty(releaseInfo)) {
				this.ReleaseNote = releaseInfo;
			}
			else {
				this.ReleaseNote = "";
			}

			// Dir is the folder holding the XML file, and GetSDKName derives the SDK name from
			// that folder's name, so where the file sits decides which SDK is registered.
			this.Dir = Path.GetDirectoryName(xmlPath);

			// Cloud-library standards keep Name, Version and paths but register no SDK, so SDK
			// stays null for them.
			if (isCloudLib) {
				return;
			}

			// Looks for "<sdk>.dll" and then "<sdk>x86.dll" next to the XML; when neither exists
			// the SDK is still registered by name with a null path.
			if (!this.IsTRF) {
				string sdkName = GetSDKName();
				string dllPath = Path.Combine(this.Dir, sdkName + ".dll");
				if (!File.Exists(dllPath)) {
					dllPath = Path.Combine(this.Dir, sdkName + "x86.dll");
					if (!File.Exists(dllPath)) {
						dllPath = null;
					}
				}
				this.SDK = DeviceSDKManager.Get().RegisterSDK(sdkName, dllPath);
			}
		}

		public string GetDirName() {
			return Path.GetFileName(Dir);
		}

		/// <summary>
		/// Returns the text after the last '.' of the folder name. For a folder "Std.ABC" the
		/// result is "ABC"; a name without a dot gives LastIndexOf -1, so Substring(0) returns the
		/// whole name.
		/// </summary>
		public string GetSDKName() {
			string dirName = GetDirName();
			int nIndex = dirName.LastIndexOf('.');
			return dirName.Substring(nIndex + 1);
		}

		/// <summary>
		/// Linear search that returns the first record whose Index equals the argument, or null;
		/// Records must already be loaded, since the loop does not guard against null.
		/// </summary>
		public assRecord SolveRecord(string index) {
			foreach (assRecord rd in this.Records) {
				if (rd.Index == index) {
					return rd;
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces a parsed global parameter with the object stored in GlobalParams and registers
		/// it by name in GlobalParamsDict. Dictionary.Add throws on a repeated name, and inside
		/// Load's try block that makes the whole load fail. Types not handled here return null and
		/// leave a null slot.
		/// </summary>
		private assParamBase CreateGlobalParam(assParamBase param) {
			if (param.Type == NODE_TYPE.NODE_CATEGORY) {
				// A category itself is not registered; only its descendants are, each child slot
				// being replaced in place by its converted form.
				assCategory cat = param as assCategory;
				cat.SetParent(this);
				cat.SetName(null);

				for (int i = 0; i < cat.Children.Length; ++i) {
					cat.Children[i] = CreateGlobalParam(cat.Children[i]);
				}
				return param;
			}
			else if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
				assRadioBtnParam rdb = param as assRadioBtnParam;
				assGlobalRadioBtn global = new assGlobalRadioBtn(this);
				global.SetName(rdb.Name);
				global.ValueType = rdb.ValueType;
				global.RadioBtn = rdb;
				this.GlobalParamsDict.Add(global.Name, global);
				return global;
			}
			else if (param.Type == NODE_TYPE.NODE_ENUMERATION) {
				var enm = param as assEnumerateParam;
				assGlobalEnum gEnum = new assGlobalEnum(this);
				gEnum.SetName(enm.Name);
				gEnum.ValueType = enm.ValueType;
				gEnum.GlobalEnum = enm;

				// A report-table enumeration may list items that refer to other globals. If an
				// earlier global already has this enumeration in its referedList, filled while the
				// items were parsed, the parsed object is used directly; otherwise it is queued
				// for _solveRefGlobalParam.
				if (enm.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE) {
					enm.IsGlobal = true;
					bool solved = false;
					// Load fills GlobalParams in order, so the first null slot marks where
					// converted parameters end; categories are skipped because they are not
					// assGlobalBase.
					for (int i = 0; i < this.GlobalParams.Length; ++i) {
						if (this.GlobalParams[i] == null) {
							break;
						}
						if (this.GlobalParams[i].Type == NODE_TYPE.NODE_CATEGORY) {
							continue;
						}
						assGlobalBase global = this.GlobalParams[i] as assGlobalBase;
						if (global.referedList != null && global.referedList.Contains(enm)) {
							solved = true;
							break;
						}
					}
					if (solved) {
						gEnum.Enum = enm;
					}
					else {
						if (this._unsolvedRefGlobalParam == null) {
							this._unsolvedRefGlobalParam = new List<assGlobalEnum>();
						}
						this._unsolvedRefGlobalParam.Add(gEnum);
					}
				}
				else {
					// Other enumerations start with every item checked, and Enum is a separate
					// assEnumerateParam built from the parsed one.
					gEnum.CheckedArray = new bool[enm.Enums.Length];
					for (int i = 0; i < gEnum.CheckedArray.Length; ++i) {
						gEnum.CheckedArray[i] = true;
					}
					gEnum.Enum = new assEnumerateParam(enm);
				}
				this.GlobalParamsDict.Add(gEnum.Name, gEnum);
				return gEnum;
			}
			else if (param.Type == NODE_TYPE.NODE_CHECK_BOX) {
				// Default records the loaded state so _writeGlobalParam saves only a changed check
				// box and _readGlobalParam can restore it by inverting Default.
				assCheckBoxParam ckb = param as assCheckBoxParam;
				ckb.Default = ckb.Checked;
				ckb.IsGlobal = true;
				assGlobalCheckBox global = new assGlobalCheckBox(this);
				global.SetName(ckb.Name);
				global.ValueType = ckb.ValueType;
				global.CheckBox = ckb;
				this.GlobalParamsDict.Add(global.Name, global);
				return global;
			}
			else if (param.Type == NODE_TYPE.NODE_TEXT) {
				assTextParam text = param as assTextParam;
				text.SetParent(this);
				text.SetName(null);
				this.GlobalParamsDict.Add(text.Name, text);
				return text;
			}
			else if (param.Type == NODE_TYPE.NODE_TABLE) {
				assTableParam table = param as assTableParam;
				table.SetParent(this);
				table.SetName(null);
				this.GlobalParamsDict.Add(table.Name, table);
				return table;
			}
			return null;
		}


		/// <summary>
		/// Sentinel for a value that could not be resolved. Callers compare with == against this
		/// same constant, so any real value equal to it is also taken as unresolved.
		/// </summary>
		public const double UNSOLVED_REFERENCE = -9.999;
		/// <summary>
		/// Any exception from double.Parse, such as bad format or null input, yields the sentinel
		/// instead of propagating.
		/// </summary>
		static private double solveDoubleToken(string exp) {
			double ret = UNSOLVED_REFERENCE;
			try {
				ret = double.Parse(exp);
			}
			catch {}
			return ret;
		}
		/// <summary>
		/// Evaluates strictly left to right with no operator precedence, rewriting the string and
		/// recursing until no operator remains. For "2+3*4": "2" and "3" are added, giving "5*4",
		/// then "20", not 14.
		/// </summary>
		static public string SolveExpression(string exp) {
			string newExp = "";
			int ret;
			// Pairs the first '(' with the first ')' after it, solves the text between them,
			// splices the result back and solves the whole string again.
			if (0 <= (ret = exp.IndexOf('('))) {
				int ret2 = exp.IndexOf(')', ret + 1);
				// Without a closing ')' the parenthesis stays in the text and is handled by the
				// operator parsing below.
				if (0 < ret2) {
					if (ret != 0) {
						newExp += exp.Substring(0, ret);
					}
					string subExp = exp.Substring(ret + 1, ret2 - ret - 1);
					newExp += SolveExpression(subExp);
					if (ret2 < exp.Length - 1) {
						newExp += exp.Substring(ret2 + 1);
					}
					return SolveExpression(newExp);
				}
			}

			// No operator left means the string is already a single value and is returned
			// unchanged. A '-' at the start, or right after the operator, is the sign of a
			// negative operand such as a partial result.
			int nIndex = exp.IndexOfAny(new char[] { '/', '*', '+', '-', '%' }, Math.Min(1, exp.Length));
			if (nIndex < 0) {
				return exp;
			}
			// The first operand is everything before the first operator found from index 1, so a
			// leading '-' belongs to the number.
			string sToken1 = exp.Substring(0, nIndex);

			// The next operator is searched from two places after the first one so a '-' right
			// after an operator is read as a sign. For "5*-2" no second operator is found, token2
			// is "-2" and the result is "-10".
			int ret3 = exp.IndexOfAny(new char[] { '/', '*', '+', '-', '%' }, Math.Min(nIndex + 2, exp.Length));
			string sToken2;
			if (ret3 < 0) {
				sToken2 = exp.Substring(nIndex + 1);
			}
			else {
				sToken2 = exp.Substring(nIndex + 1, ret3 - nIndex - 1);
			}

			// Both operands are parsed with the current culture, and the result below is written
			// with ToString in the same culture, so intermediate results parse again on the next
			// pass.
			double token1 = solveDoubleToken(sToken1);
			double token2 = solveDoubleToken(sToken2);
			// An operand that cannot be parsed, such as a leftover "$name", turns this step's
			// result into "0" and evaluation continues. For "$x+1*3" the step gives "0*3", then
			// "0".
			if (token1 == UNSOLVED_REFERENCE || token2 == UNSOLVED_REFERENCE) {
				if (ret3 < 0) {
					return "0";
				}
				newExp = "0" + exp.Substring(ret3);
				return SolveExpression(newExp);
			}
			// Plain double arithmetic is used, so dividing by zero yields infinity or NaN rather
			// than an exception.
			if (exp[nIndex] == '/') {
				newExp += (token1 / token2).ToString();
			}
			else if (exp[nIndex] == '*') {
				newExp += (token1 * token2).ToString();
			}
			else if (exp[nIndex] == '+') {
				newExp += (token1 + token2).ToString();
			}
			else if (exp[nIndex] == '-') {
				newExp += (token1 - token2).ToString();
			}
			else if (exp[nIndex] == '%') {
				newExp += (token1 % token2).ToString();
			}
			// The rest of the string after the second operator is appended so the next recursion
			// continues with the partial result as its first operand.
			if (0 < ret3) {
				newExp += exp.Substring(ret3);
			}
			return SolveExpression(newExp);
		}

		/// <summary>
		/// Rebuilds Enum.Enums for every queued global enumeration. A first pass counts the final
		/// items; then the list is filled either by filtering items with comparative references or
		/// by expanding each item that refers to another global enumeration into one item per entry
		/// of that enumeration.
		/// </summary>
		private void _solveRefGlobalParam() {
			// iArray and EnmArray record, for up to 12 expanding items per enumeration, the item
			// position and the referenced enumeration, in item order.
			int[] iArray = new int[12];
			assEnumerateParam[] EnmArray = new assEnumerateParam[12];

			foreach (assGlobalEnum myEnm in this._unsolvedRefGlobalParam) {
				assEnumerateParam enm = myEnm.GlobalEnum;
				int nCount = 0;
				int nEnmArrCount = 0;
				bool[] boolArrary = null;
				//calculate count
				for (int i = 0; i < enm.Enums.Length; ++i) {
					// An item refers to a global either through "$name" in its key or through a
					// boolean expression after a '$' in its value; any other item counts as one
					// unchanged item.
					var tempPair = enm.Enums[i];
					//solve refered global param
					string gStr = "";
					int ret;
					EnumBoolean_E op = EnumBoolean_E.ENUM_BOOLEAN_EQUAL;
					int boolCount = 0;
					// The name runs from after '$' to the next space or the end of the key; for a
					// key "$Freq MHz" it is "Freq".
					if (0 <= (ret = tempPair.Key.IndexOf('$'))) {
						int ret2;
						if (0 < (ret2 = tempPair.Key.IndexOf(' ', ret + 1))) {
							gStr = tempPair.Key.Substring(ret + 1, ret2 - ret - 1);
						}
						else {
							gStr = tempPair.Key.Substring(ret + 1);
						}
					}
					else if (0 <= (ret = tempPair.Value.IndexOf('$'))) {
						// assRecord.SolveBoolExp splits the text into a left name, an operator and
						// a right operand; a right side that is not an integer leaves boolCount at
						// 0.
						string lExp = null;
						string rExp = null;
						EnumBoolean_E enmBool = assRecord.SolveBoolExp(
							tempPair.Value.Substring(ret + 1),
							ref lExp, ref rExp);
						if (enmBool != EnumBoolean_E.ENUM_BOOLEAN_NULL) {
							gStr = lExp;
							op = enmBool;
							int.TryParse(rExp, out boolCount);
						}
					}
					// A name that does not match a global parameter leaves the item unchanged and
					// still counted once.
					if (gStr.Length > 0) {
						var param = this.FindGlobalParam(gStr);
						if (param != null) { //exist a global param
							assGlobalEnum global = param as assGlobalEnum;
							assEnumerateParam enmRef = global.Enum;
							// A comparative reference keeps or drops only this single item.
							// boolArrary is created on first need with every item kept, so only
							// items tested here can be dropped.
							if (op != EnumBoolean_E.ENUM_BOOLEAN_EQUAL) {
								if (boolArrary == null) {
									boolArrary = new bool[enm.Enums.Length];
									for (int myI = 0; myI < boolArrary.Length; ++myI) {
										boolArrary[myI] = true;
									}
								}
								// Values from 100 up pack two item indexes: 203 means items 2 and
								// 3, and the item is kept only when both are checked in the
								// referenced global. Smaller values keep the item when the
								// referenced list has more entries than the value.
								if (boolCount >= 100) {
									int tempI = boolCount / 100;
									int tempJ = boolCount % 100;
									if (global.CheckedArray[tempI] && global.CheckedArray[tempJ]) {
										nCount++;
									}
									else {
										boolArrary[i] = false;
									}
								}
								else if ( (boolArrary[i] = (enmRef.Enums.Length > boolCount))) {
										nCount++;
								}
							}
							else {
								// An equality reference expands into one item per entry of the
								// referenced global's current list, so it adds that many to the
								// count.
								nCount += enmRef.Enums.Length;
								iArray[nEnmArrCount] = i;
								EnmArray[nEnmArrCount++] = enmRef;
							}
						}
						else {
							nCount++;
						}
					}
					else {
						nCount++;
					}
				}

				// oriCount stays 0 on the first build, so a first build never triggers the
				// report-value resync below.
				int oriCount = 0;
				// On the first build the displayed enumeration is created from the parsed one's
				// metadata and marked global; its items are assigned below.
				if (myEnm.Enum == null) {
					myEnm.Enum = new assEnumerateParam(enm.Parent as assTest);
					myEnm.Enum.Name = enm.Name;
					myEnm.Enum.ValueType = enm.ValueType;
					myEnm.Enum.Clothes = enm.Clothes;
					myEnm.Enum.Title = enm.Title;
					myEnm.Enum.Postfix = enm.Postfix;
					myEnm.Enum.IsGlobal = true;
				}
				else {
					// An unchanged item count is taken to mean nothing needs rebuilding, so
					// siblings and report values are left as they are.
					if (myEnm.Enum.Enums.Length == nCount) {
						continue;
					}
					oriCount = myEnm.Enum.Enums.Length;
				}

				myEnm.Enum.Enums = new KeyValuePair<string, string>[nCount];
				// When any comparative reference exists, only kept items are copied and each value
				// becomes its 1-based position: the index uses nCounter before the increment and
				// the value after it, so keeping items 0 and 2 gives values "1" and "2".
				if (boolArrary != null) {
					int nCounter = 0;
					for (int i = 0; i < enm.Enums.Length; ++i) {
						if (boolArrary[i]) {
							myEnm.Enum.Enums[nCounter++] = new
								KeyValuePair<string,string>(enm.Enums[i].Key, nCounter.ToString());
						}
					}
				}
				else {
					// bSame is set only when there are at least two expanding items, all referring
					// to the same enumeration and sitting at consecutive positions.
					bool bSame = false;
					if (nEnmArrCount > 1) {
						bSame = true;
						for (int i = 1; i < nEnmArrCount; ++i) {
							if (EnmArray[i] != EnmArray[0] ||
								iArray[i] - iArray[0] != i) {
								bSame = false;
								break;
							}
						}
					}
					// Consecutive items referring to one enumeration are interleaved: items A and
					// B over entries e0 and e1 produce A(e0), B(e0), A(e1), B(e1), with the items
					// before and after copied unchanged.
					if (bSame) {
						int nCounter = 0;
						for (; nCounter < iArray[0]; ++nCounter) {
							myEnm.Enum.Enums[nCounter]
								= new KeyValuePair<string, string>(enm.Enums[nCounter].Key,
									enm.Enums[nCounter].Value);
						}
						assEnumerateParam refEmn = EnmArray[0];
						string tempGStr = "$" + refEmn.Name;
						for (int i = 0; i < refEmn.Enums.Length; ++i) {
							for (int j = 0; j < nEnmArrCount; ++j) {
								var tempPair = enm.Enums[iArray[j]];
								// "$Name" is replaced in the value by the referenced entry's value
								// and the result is solved as arithmetic; in the key it is
								// replaced by the referenced entry's key. With value "$Freq*2" and
								// entry value "10" the new value is "20".
								string value = SolveExpression(tempPair.Value.Replace(
									tempGStr, refEmn.Enums[i].Value));
								myEnm.Enum.Enums[nCounter++] = new KeyValuePair<string, string>(
									tempPair.Key.Replace(tempGStr, refEmn.Enums[i].Key),
									value);
							}
						}
						// Items after the last expanding one are copied unchanged.
						for (int i = iArray[nEnmArrCount - 1] + 1; i < enm.Enums.Length; ++i) {
							myEnm.Enum.Enums[nCounter++]
								= new KeyValuePair<string, string>(enm.Enums[i].Key,
									enm.Enums[i].Value);
						}
					}
					else {
						// Otherwise items are walked in order; j advances only at a recorded
						// expanding position, and each such item expands over its own referenced
						// enumeration.
						int j = 0;
						int nCounter = 0;
						for (int i = 0; i < enm.Enums.Length; ++i) {
							if (j >= nEnmArrCount || i != iArray[j]) {
								myEnm.Enum.Enums[nCounter++]
									= new KeyValuePair<string, string>(enm.Enums[i].Key,
										enm.Enums[i].Value);
							}
							else {
								assEnumerateParam refEmn = EnmArray[j++];
								string tempGStr = "$" + refEmn.Name;
								for (int k = 0; k < refEmn.Enums.Length; ++k) {
									var tempPair = enm.Enums[i];
									string value = SolveExpression(tempPair.Value.Replace(
										tempGStr, refEmn.Enums[k].Value));
									myEnm.Enum.Enums[nCounter++] = new KeyValuePair<string, string>(
										tempPair.Key.Replace(tempGStr, refEmn.Enums[k].Key),
										value);
								}
							}
						}
					}
				}
				// Enumerations declared inside tests that mirror this global share the same Enums
				// array object, so they see the rebuilt list without copying.
				if (myEnm.siblingList != null) {
					foreach (var sib in myEnm.siblingList) {
						sib.Enums = myEnm.Enum.Enums;
					}
				}
				// When the list shrank, each test whose report uses this enumeration by name as
				// tab, row or column resizes its stored values to the new count; only the first of
				// the three that matches is resynced.
				if (oriCount > nCount) { //sync report value
					foreach (var rec in Records) {
						if (rec.Tests == null) {
							continue;
						}
						foreach (var test in rec.Tests) {
							if (test.ReportValueList == null || test.ReportValueList.Count == 0) {
								continue;
							}
							assReport rpt = test.Report;
							if (rpt == null) {
								continue;
							}
							assEnumerateParam enmSearch = rpt.SolveTabEnum();
							if (enmSearch != null && enmSearch.IsGlobal && enmSearch.Name == myEnm.Name) {
								test.SyncTabReportValue(nCount);
							}
							else {
								enmSearch = rpt.SolveRowEnum();
								if (enmSearch != null && enmSearch.IsGlobal && enmSearch.Name == myEnm.Name) {
									test.SyncRowReportValue(nCount);
								}
								else {
									enmSearch = rpt.SolveColEnum();
									if (enmSearch != null && enmSearch.IsGlobal && enmSearch.Name == myEnm.Name) {
										test.SyncColReportValue(nCount);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true at once when Records is already set, so a second call does nothing; Unload
		/// or Reload clears it. The XML must present the Standard header, then GlobalParameter,
		/// then optional PreRunSet and PostRunSet, then the records, because each step reads
		/// forward from where the last stopped.
		/// </summary>
		public bool Load() {
			if (this.Records != null) {
				return true;
			}
			// Recreated on every load so names from an earlier load cannot collide with the new
			// ones in Dictionary.Add.
			this.GlobalParamsDict = new Dictionary<string, assGlobalBase>();

			try {
				using (XmlReader reader = XmlReader.Create(XMLPath)) {
					// Problems before Records is created return false directly; later ones throw,
					// and the catch below discards the partly built records.
					if (!reader.ReadToFollowing("Standard")) {
						MessageBox.Show("Missing Standard header", "Load Standard XML File Failed");
						return false;
					}
					if (reader["Name"] == null) {
						MessageBox.Show("Missing Name attribute in Standard", "Load Standard XML File Failed");
						return false;
					}

					if (reader["Count"] == null) {
						MessageBox.Show("Missing Count attribute in Standard", "Load Standard XML File Failed");
						return false;
					}
					// Convert.ToInt32 throws on non-numeric text; at this point that exception is
					// caught by the catch below and Load returns false.
					int recCount = Convert.ToInt32(reader["Count"]);
					this.Records = new assRecord[recCount];

					if (!reader.ReadToFollowing("GlobalParameter")) {
						MessageBox.Show("Missing GlobalParameter record in Standard", "Load Standard XML File Failed");
						throw new Exception();
					}
					if (reader["Count"] == null) {
						MessageBox.Show("Missing Count attribute in Parameter", "Load Standard XML File Failed");
						throw new Exception();
					}
					int gParamCount = Convert.ToInt32(reader["Count"]);
					if (gParamCount > 0) {
						// Cleared so entries queued by an earlier load are not expanded again.
						this._unsolvedRefGlobalParam = null;
						this.GlobalParams = new assParamBase[gParamCount];

						// Each global is converted as soon as it is read, so enumeration items and
						// test parameters read later can look up earlier globals by name; a global
						// must therefore appear before anything that refers to it.
						for (int i = 0; i < gParamCount; ++i) {
							var param = _readOneParam(reader,null);
							if (param == null) {
								throw new Exception();
							}
							this.GlobalParams[i] = this.CreateGlobalParam(param);
						}
						// Saved overrides are applied after every global exists and before
						// references are expanded, so expansion sees the user's restored checked
						// states.
						this._readGlobalParam();

						if (this._unsolvedRefGlobalParam != null) {
							this._solveRefGlobalParam();
						}
					}

					// Moves to the next element after the globals; its name tells whether run sets
					// are present or the reader already stands on the first Record.
					while (reader.Read()) {
						if (reader.NodeType == XmlNodeType.Element) {
							break;
						}
					}
					string sElementName = reader.Name;
					if (sElementName == "PreRunSet") {
						if (reader["Count"] == null) {
							MessageBox.Show("Missing Count attribute in PreRunSet", "Load Standard XML File Failed");
							throw new Exception();
						}
						int count = Convert.ToInt32(reader["Count"]);
						if (count > 0) {
							this.PreRuns = new assNodeBase[count];
							for (int i = 0; i < count; ++i) {
								this.PreRuns[i] = _readOneRun(reader);
								if (this.PreRuns[i] == null) {
									throw new Exception();
								}
							}
						}
						// PostRunSet is searched for only after a PreRunSet.
						if (reader.ReadToFollowing("PostRunSet")) {
							if (reader["Count"] == null) {
								MessageBox.Show("Missing Count attribute in PostRunSet", "Load Standard XML File Failed");
								throw new Exception();
							}
							int postRunCount = Convert.ToInt32(reader["Count"]);
							if (postRunCount > 0) {
								this.PostRuns = new assNodeBase[postRunCount];
								for (int i = 0; i < postRunCount; ++i) {
									this.PostRuns[i] = _readOneRun(reader);
									if (this.PostRuns[i] == null) {
										throw new Exception();
									}
								}
							}
						}
					}

					for (int i = 0; i < recCount; i++) {
						// When the reader already stands on the first Record, searching again
						// would skip it, so the search is left out for that one case.
						if (!(i == 0 && sElementName == "Record")) {
							if (!reader.ReadToFollowing("Record")) {
								MessageBox.Show("Missing Record header", "Load Standard XML File Failed");
								throw new Exception();
							}
						}
						if (reader["Index"] == null) {
							MessageBox.Show("Missing Index attribute in Record", "Load Standard XML File Failed");
							throw new Exception();
						}
						if (reader["Name"] == null) {
							MessageBox.Show("Missing Name attribute in TAF", "Load Standard XML File Failed");
							throw new Exception();
						}
						// Index, Name and Count are required on every record; an absent one aborts
						// the whole load.
						assRecord rd = new assRecord(reader["Index"], reader["Name"], this);
						this.Records[i] = rd;

						if (reader["Count"] == null) {
							MessageBox.Show("Missing Count attribute in Record", "Load Standard XML File Failed");
							throw new Exception();
						}
						int testCount = Convert.ToInt32(reader["Count"]);
						// Tests stays null when Count is 0, which is why later loops check
						// rec.Tests for null.
						if (testCount > 0) {
							rd.Tests = new assTest[testCount];
						}

						for (int j = 0; j < testCount; ++j) {
							if (!reader.ReadToFollowing("Test")) {
								MessageBox.Show("Missing Test record in Record", "Load Standard XML File Failed");
								throw new Exception();
							}
							if (reader["Name"] == null) {
								MessageBox.Show("Missing Name attribute in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							assTest test = new assTest(reader["Name"], rd, j);
							rd.Tests[j] = test;
							if (reader["Description"] == null) {
								MessageBox.Show("Missing Description attribute in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							test.Descript = reader["Description"];
							if (reader["Sequence"] == null) {
								MessageBox.Show("Missing Sequence attribute in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							test.Sequence = reader["Sequence"];
							if (reader["PassCriterion"] == null) {
								MessageBox.Show("Missing PassCriterion attribute in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							test.PassCriterion = reader["PassCriterion"];
							if (reader["Diagram"] != null) {
								// Only the file name of the diagram is kept; any directory part in
								// the XML is dropped.
								test.Diagram = Path.GetFileName(reader["Diagram"]);
							}

							if (!reader.ReadToFollowing("Parameter")) {
								MessageBox.Show("Missing Parameter record in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							if (reader["Count"] == null) {
								MessageBox.Show("Missing Count attribute in Parameter", "Load Standard XML File Failed");
								throw new Exception();
							}
							int nParamCount = Convert.ToInt32(reader["Count"]);
							if (nParamCount > 0) {
								test.Params = new assParamBase[nParamCount];
							}

							for (int m = 0; m < nParamCount; ++m) {
								// Test parameters are read with the test as parent, which lets
								// check boxes and global enumerations inside tests resolve to the
								// shared global objects in _readOneParam.
								if ((test.Params[m] = _readOneParam(reader, test)) == null) {
									throw new Exception();
								}
							}

							if (!reader.ReadToFollowing("Run")) {
								MessageBox.Show("Missing Parameter record in Test", "Load Standard XML File Failed");
								throw new Exception();
							}
							if (reader["Count"] == null) {
								MessageBox.Show("Missing Count attribute in Run", "Load Standard XML File Failed");
								throw new Exception();
							}
							int nRunCount = Convert.ToInt32(reader["Count"]);
							if (nRunCount > 0) {
								test.Runs = new assNodeBase[nRunCount];
							}

							for (int m = 0; m < nRunCount; ++m) {
								test.Runs[m] = _readOneRun(reader, test);
								if (test.Runs[m] == null) {
									throw new Exception();
								}
							}

							if (!reader.ReadToFollowing("Report")) {
								MessageBox.Show("Missing Report record in Test", "Load Standard XML File Failed");
								throw new Exception();
							}

							// The report is attached to the test before its attributes are read;
							// TabParamIdx, RowParamIdx, ColParamIdx and Count are required, while
							// Title, Unit and ListParams are optional.
							assReport report = new assReport(test);
							test.Report = report;
							if (reader["TabParamIdx"] == null) {
								MessageBox.Show("Missing TabParamIdx attribute in Report", "Load Standard XML File Failed");
								throw new Exception();
							}
							report.TabIdx = Convert.ToInt32(reader["TabParamIdx"]);
							if (reader["RowParamIdx"] == null) {
								MessageBox.Show("Missing RowParamIdx attribute in Report", "Load Standard XML File Failed");
								throw new Exception();
							}
							report.RowIdx = Convert.ToInt32(reader["RowParamIdx"]);
							if (reader["ColParamIdx"] == null) {
								MessageBox.Show("Missing ColParamIdx attribute in Report", "Load Standard XML File Failed");
								throw new Exception();
							}
							report.ColIdx = Convert.ToInt32(reader["ColParamIdx"]);
							if (reader["Title"] != null) {
								report.Title = reader["Title"];
							}
							if (reader["Unit"] != null) {
								report.setUnit(reader["Unit"]);
							}
							if (reader["ListParams"] != null) {
								// ListParams is a '/'-separated list of integers; parsing stops at
								// the first non-integer and keeps what came before, so "1/x/3"
								// gives [1].
								string[] idxArray = reader["ListParams"].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
								if (idxArray.Length > 0) {
									report.ListParams = new List<int>();
									for (int k = 0; k < idxArray.Length; ++k) {
										int tempIdx;
										if (!int.TryParse(idxArray[k], out tempIdx)) {
											break;
										}
										report.ListParams.Add(tempIdx);
									}
								}
							}

							if (reader["Count"] == null) {
								MessageBox.Show("Missing Count attribute in Report", "Load Standard XML File Failed");
								throw new Exception();
							}
							int nReportCount = Convert.ToInt32(reader["Count"]);
							if (nReportCount > 0) {
								for (int m = 0; m < nReportCount; ++m) {
									assNodeBase node;
									if ((node = _readOneReport(reader, test)) == null) {
										throw new Exception();
									}
									// Report items are sorted into three lists by type, each
									// created on first use, so a list stays null when no item of
									// that type exists.
									if (node.Type == NODE_TYPE.NODE_PASS_CHECK) {
										if (report.PassChecks == null) {
											report.PassChecks = new List<assPassCheck>();
										}
										report.PassChecks.Add(node as assPassCheck);
									}
									else if (node.Type == NODE_TYPE.NODE_IGNORE_TABLE) {
										if (report.IgnoreTables == null) {
											report.IgnoreTables = new List<assIgnoreTable>();
										}
										report.IgnoreTables.Add(node as assIgnoreTable);
									}
									else if (node.Type == NODE_TYPE.NODE_HINT_DIAGRAM) {
										if (report.HintDiagrams == null) {
											report.HintDiagrams = new List<assHintDiagram>();
										}
										report.HintDiagrams.Add(node as assHintDiagram);
									}
								}
							}
						}
						// Stored report values are read only after every test of the record has
						// been built.
						if (rd.Tests != null) {
							foreach (assTest test in rd.Tests) {
								test.ReadReportValue();
							}
						}
					}
				}
			}
			catch {
				// A partly built standard is dropped, so the next Load reads the file again.
				this.Records = null;
				return false;
			}

			// Reference standards are loaded only after this one succeeded; their own results do
			// not affect the return value.
			if (this.RefStandard != null) {
				foreach (assStandard refStd in this.RefStandard) {
					refStd.Load();
				}
			}
			return true;
		}

		/// <summary>
		/// Drops the loaded records and globals and unloads every reference standard, so the next
		/// Load reads the XML again.
		/// </summary>
		public void Unload() {
			this.Records = null;
			this.GlobalParams = null;
			if (this.GlobalParamsDict != null) {
				this.GlobalParamsDict.Clear();
				this.GlobalParamsDict = null;
			}

			if (this.RefStandard != null) {
				foreach (assStandard refStd in this.RefStandard) {
					refStd.Unload();
				}
			}
		}

		public bool Reload() {
			this.Unload();
			return this.Load();
		}

		/// <summary>
		/// Maps each global name to its object; it is null before Load and after Unload, so
		/// FindGlobalParam and every setter need a loaded standard.
		/// </summary>
		Dictionary<string, assGlobalBase> GlobalParamsDict;
		/// <summary>
		/// Global enumerations that depend on other globals and must be re-expanded whenever a
		/// global enumeration changes.
		/// </summary>
		List<assGlobalEnum> _unsolvedRefGlobalParam;
		/// <summary>
		/// An index past the last button is ignored; the whole override file is rewritten after the
		/// change.
		/// </summary>
		public void SetGlobalRadioBtn(assGlobalRadioBtn globalRadioBtn, int btnIdx) {
			if (btnIdx >= globalRadioBtn.RadioBtn.Btns.Length) {
				return;
			}
			globalRadioBtn.SetSelect(btnIdx);
			this._writeGlobalParam();
		}

		public void GlobalEnumUpdated() {
			if (this._unsolvedRefGlobalParam != null) {
				this._solveRefGlobalParam();
			}
		}

		/// <summary>
		/// Order matters: the item is set, the file is optionally written, dependent enumerations
		/// are re-expanded, and only then are test report values adjusted. writeFile is false when
		/// many items change in a row, as in SyncOneTRFGlobalParam.
		/// </summary>
		public void SetGlobalEnum(assGlobalEnum globalEnum, int itemIdx, bool value, bool writeFile = true) {
			if (itemIdx >= globalEnum.CheckedArray.Length) {
				return;
			}
			globalEnum.SetEnum(itemIdx, value);

			if (writeFile) {
				this._writeGlobalParam();
			}

			this.GlobalEnumUpdated();

			// The item's position among checked items before it; with checked states [T, F, T, T]
			// and itemIdx 3, nGlobalIdx is 2.
			int nGlobalIdx = 0;
			for (int i = 0; i < itemIdx; ++i) {
				if (globalEnum.CheckedArray[i]) {
					nGlobalIdx++;
				}
			}

			foreach (var rec in Records) {
				if (rec.Tests == null) {
					continue;
				}
				foreach (var test in rec.Tests) {
					if (test.ReportValueList == null || test.ReportValueList.Count == 0) {
						continue;
					}
					assReport rpt = test.Report;
					if (rpt == null) {
						continue;
					}
					assEnumerateParam enmSearch = rpt.SolveTabEnum();
					if (enmSearch != null) {
						// Names are matched with Contains, so report enumerations whose names
						// extend this global's name, such as sibling names with a suffix, are
						// adjusted too; all three axes are checked independently.
						if (enmSearch.IsGlobal && enmSearch.Name.Contains(globalEnum.Name)) {
							test.SyncTabReportValue(nGlobalIdx, value);
						}
					}

					enmSearch = rpt.SolveRowEnum();
					if (enmSearch != null) {
						if (enmSearch.IsGlobal && enmSearch.Name.Contains(globalEnum.Name)) {
							test.SyncRowReportValue(nGlobalIdx, value);
						}
					}

					enmSearch = rpt.SolveColEnum();
					if (enmSearch != null) {
						if (enmSearch.IsGlobal && enmSearch.Name.Contains(globalEnum.Name)) {
							test.SyncColReportValue(nGlobalIdx, value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each of these setters changes one detail of a global and then rewrites the complete
		/// override file.
		/// </summary>
		public void SetGlobalEnumOther(assGlobalEnum globalEnum, int otherIdx, string value) {
			globalEnum.SetOther(otherIdx, value);
			this._writeGlobalParam();
		}

		public void SetGlobalEnumOtherUp(assGlobalEnum globalEnum, int otherIdx) {
			globalEnum.SetOtherUp(otherIdx);
			this._writeGlobalParam();
		}

		public void SetGlobalEnumOtherDown(assGlobalEnum globalEnum, int otherIdx) {
			globalEnum.SetOtherDown(otherIdx);
			this._writeGlobalParam();
		}

		public void DelGlobalEnumOther(assGlobalEnum globalEnum, int otherIdx) {
			globalEnum.DelOther(otherIdx);
			this._writeGlobalParam();
		}

		public void SetGlobalCheckBox(assGlobalCheckBox globalCheckBox, bool value) {
			globalCheckBox.SetChecked(value);
			this._writeGlobalParam();
		}

		public void SetGlobalTextParam(assTextParam textParam, int itemIdx, string value) {
			textParam.SetText(itemIdx, value);
			this._writeGlobalParam();
		}

		public void SetGlobalRadioOther(assGlobalRadioBtn globalRadio, int otherIdx, string value) {
			globalRadio.SetOther(otherIdx, value);
			this._writeGlobalParam();
		}

		/// <summary>
		/// Returns whether a global condition holds; an unknown name counts as enabled. The
		/// parameter is marked EnableRefered, and the result depends on its type.
		/// </summary>
		public bool CheckGlobalEnable(string paramName, decimal paramIdx, EnumBoolean_E op) {
			assGlobalBase param;
			
			if ((param = this.FindGlobalParam(paramName)) == null) {
				return true;
			}
			param.EnableRefered = true;
			if (param.Type == NODE_TYPE.NODE_CHECK_BOX) {
				return (param as assGlobalCheckBox).CheckBox.Checked;
			}
			else if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
				assGlobalRadioBtn rb = param as assGlobalRadioBtn;
				return (int)paramIdx == rb.RadioBtn.Select;
			}
			else if (param.Type == NODE_TYPE.NODE_ENUMERATION) {
				assGlobalEnum enmm = param as assGlobalEnum;
				bool solved = true;
				// A negative index means a count test: equality asks whether any item is checked;
				// other operators compare the number of checked items with the negated index
				// through assRecord.SolveBoolResult.
				if (paramIdx < 0) { //bool op
					if (op == EnumBoolean_E.ENUM_BOOLEAN_EQUAL) {
						solved = false;
						foreach (bool tb in enmm.CheckedArray) {
							if (tb) {
								solved = true;
								break;
							}
						}
					}
					else {
						int counter = 0;
						foreach (bool tb in enmm.CheckedArray) {
							if (tb) {
								counter++;
							}
						}

						assRecord.SolveBoolResult(op, counter, (-paramIdx), ref solved);
					}
				}
				else {
					// Greater-than is true when any item after the given index is checked.
					if (op == EnumBoolean_E.ENUM_BOOLEAN_GREAT_THAN) {
						solved = false;
						for (int i = (int)paramIdx + 1; i < enmm.CheckedArray.Length; ++i) {
							if (enmm.CheckedArray[i]) {
								solved = true;
								break;
							}
						}
					}
					else if (paramIdx > 100) {
						// Indexes above 100 pack two items, and either one being checked is
						// enough: 205 tests items 2 and 5.
						solved = enmm.CheckedArray[(int)paramIdx / 100] | enmm.CheckedArray[(int)paramIdx % 100];
					}
					else {
						solved = enmm.CheckedArray[(int)paramIdx];
					}
				}
				return solved;
			}
			else if (param.Type == NODE_TYPE.NODE_TEXT) {
				// A text global compares its first value, parsed as an int or double by ValueType;
				// an unparsable value leaves the result true.
				bool solved = true;
				assTextParam text = param as assTextParam;
				if (text.Variables != null) {
					if (text.ValueType == API_PARAM_TYPE.PARAM_INT) {
						int val;
						if (int.TryParse(text.Variables[0], out val)) {
							assRecord.SolveBoolResult(op, val, paramIdx, ref solved);
						}
					}
					else {
						double val;
						if (double.TryParse(text.Variables[0], out val)) {
							assRecord.SolveBoolResult(op, (decimal)val, paramIdx, ref solved);
						}
					}
				}
				return solved;
			}
			return true;
		}

		/// <summary>
		/// Non-TRF standards accept every parameter; a TRF standard accepts one only when a
		/// reference standard in use defines a global with the same name.
		/// </summary>
		public bool IsAssistantParam(assParamBase TRFparam) {
			if (!this.IsTRF) {
				return true;
			}
			else {
				if (this.RefStandard != null) {
					for (int i = 0; i < this.RefStandard.Length; ++i) {
						if (!this.RefStandardUsedArray[i]) {
							continue;
						}
						if (this.RefStandard[i].FindGlobalParam(TRFparam.Name) != null) {
							return true;
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Copies the state of a TRF standard's global onto the same-named global here and returns
		/// it, or null when the name is absent or the types differ. Nothing is written to the
		/// override file here.
		/// </summary>
		public assGlobalBase SyncOneTRFGlobalParam(assGlobalBase TRFparam) {
			assGlobalBase myParam = this.FindGlobalParam(TRFparam.Name);
			if (myParam == null) {
				return null;
			}
			if (TRFparam.Type != myParam.Type) {
				return null;
			}
			// Check boxes and radio buttons are updated only when their state differs, and radio
			// buttons only when both have the same number of buttons.
			if (myParam.Type == NODE_TYPE.NODE_CHECK_BOX) {
				assGlobalCheckBox global = myParam as assGlobalCheckBox;
				assGlobalCheckBox TRFglobal = TRFparam as assGlobalCheckBox;
				if (global.CheckBox.Checked != TRFglobal.CheckBox.Checked) {
					global.SetChecked(TRFglobal.CheckBox.Checked);
				}
			}
			else if (myParam.Type == NODE_TYPE.NODE_ENUMERATION) {
				assGlobalEnum global = myParam as assGlobalEnum;
				if (global.CheckedArray == null) {
					return null;
				}
				assGlobalEnum TRFglobal = TRFparam as assGlobalEnum;
				// Enumerations sync only when the TRF array is at least as long; differing items
				// go through SetGlobalEnum without writing the file, so dependants and report
				// values follow each change.
				if (TRFglobal.CheckedArray.Length >= global.CheckedArray.Length) {
					for (int i = 0; i < global.CheckedArray.Length; ++i) {
						if (global.CheckedArray[i] != TRFglobal.CheckedArray[i]) {
							this.SetGlobalEnum(global, i, TRFglobal.CheckedArray[i], false);
						}
					}
					if (global.OtherList != null) {
						for (int i = global.OtherList.Count, j = 0; j < i; ++j) {
							global.DelOther(j);
						}
					}
					// The TRF standard's other entries are then set at the same positions.
					if (TRFglobal.OtherList != null) {
						for (int j = 0; j < TRFglobal.OtherList.Count; ++j) {
							global.SetOther(j, TRFglobal.OtherList[j]);
						}
					}
				}
			}
			else if (myParam.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
				assGlobalRadioBtn global = myParam as assGlobalRadioBtn;
				assGlobalRadioBtn TRFglobal = TRFparam as assGlobalRadioBtn;
				if (global.RadioBtn.Btns.Length == TRFglobal.RadioBtn.Btns.Length) {
					if (global.RadioBtn.Select != TRFglobal.RadioBtn.Select) {
						global.SetSelect(TRFglobal.RadioBtn.Select);
					}
				}
			}
			else if (myParam.Type == NODE_TYPE.NODE_TEXT) {
				// Only the first text value is synced, and only when this parameter has any
				// values.
				assTextParam text = myParam as assTextParam;
				assTextParam TRFtext = TRFparam as assTextParam;
				if (text.Variables != null && text.Variables.Length != 0) {
					if (text.Variables[0] != TRFtext.Variables[0]) {
						text.SetText(0, TRFtext.Variables[0]);
					}
				}
			}
			else if (myParam.Type == NODE_TYPE.NODE_TABLE) {
				// The table's report values are replaced by new assReportValue objects built from
				// each TRF entry.
				assTableParam table = myParam as assTableParam;
				assTableParam TRFtable = TRFparam as assTableParam;

				if (table.ReportValueList != null) {
					table.ReportValueList.Clear();
					table.ReportValueList = null;
				}
				if (TRFtable.ReportValueList != null) {
					table.ReportValueList = new List<assReportValue>();
					for (int i = 0; i < TRFtable.ReportValueList.Count; ++i) {
						table.ReportValueList.Add(new assReportValue(TRFtable.ReportValueList[i]));
					}
				}
			}
			return myParam;
		}

		/// <summary>
		/// Names that do not exist here are skipped, since SyncOneTRFGlobalParam returns null for
		/// them.
		/// </summary>
		public void SyncTRFGlobalParam(assStandard TRFStandard) {
			foreach (string key in TRFStandard.GlobalParamsDict.Keys) {
				this.SyncOneTRFGlobalParam(TRFStandard.GlobalParamsDict[key]);
			}
		}

		/// <summary>
		/// Exact, case-sensitive lookup by name; null when absent.
		/// </summary>
		public assGlobalBase FindGlobalParam(string name) {
			if (this.GlobalParamsDict.ContainsKey(name)) {
				return this.GlobalParamsDict[name];
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// A '*' after the first character turns the pattern into a prefix match and everything
		/// after the '*' is ignored: "Freq*" matches "Freq" and "Freq_1". Returns null rather than
		/// an empty list when nothing matches.
		/// </summary>
		public List<assParamBase> FindGlobalParams(string pattern) {
			List<assParamBase> paramList = null;
			int idx = pattern.IndexOf('*');
			// With no '*', or a '*' at the start, the whole pattern is looked up as an exact name.
			if (idx <= 0) {
				var param = FindGlobalParam(pattern);
				if (param != null) {
					paramList = new List<assParamBase>();
					paramList.Add(param);
				}
			}
			else {
				string stem = pattern.Substring(0, idx);
				foreach (var kv in this.GlobalParamsDict) {
					if (kv.Key.StartsWith(stem)) {
						if (paramList == null) {
							paramList = new List<assParamBase>();
						}
						paramList.Add(kv.Value);
					}
				}
			}
			return paramList;

		}

		/// <summary>
		/// Drops the last four characters of the XML path, the ".xml" extension for such a file,
		/// and appends "_TRF": "C:\s\A.xml" gives "C:\s\A_TRF".
		/// </summary>
		public string GetTRFDir() {
			return this.XMLPath.Substring(0, this.XMLPath.Length - 4) + "_TRF";
		}
		/// <summary>
		/// The TRF document and its HTML form share the XML file's stem and sit in the TRF folder.
		/// </summary>
		public string GetTRFPath() {
			string stem = Path.GetFileNameWithoutExtension(this.XMLPath);
			return Path.Combine(this.GetTRFDir(), stem + ".doc");
		}
		public string GetHTMLPath() {
			string stem = Path.GetFileNameWithoutExtension(this.XMLPath);
			return Path.Combine(this.GetTRFDir(), stem + ".html");
		}

		/// <summary>
		/// Per-standard folder under the user path, named after the standard's folder, created on
		/// first use; returns null after showing the error if creation fails.
		/// </summary>
		public string GetUsrDir() {
			string userDir = Path.Combine(RscManager.Get().UsrPath, this.GetDirName());
			if (!Directory.Exists(userDir)) {
				try {
					Directory.CreateDirectory(userDir);
				}
				catch (Exception e) {
					MessageBox.Show(e.ToString(), "Create User Directory Failed");
					return null;
				}
			}
			return userDir;
		}
		public string GetDiagramPath() {
			return Path.Combine(this.Dir, "Diagram");
		}
		/// <summary>
		/// Both per-user files have fixed names without an extension and are null when the user
		/// folder cannot be created.
		/// </summary>
		public string GetGlobalParamPath() {
			string userDir;
			if ((userDir = this.GetUsrDir()) != null) {
				return Path.Combine(userDir, "GlobalParameter");
			}
			return null;
		}
		public string GetUnuseRefPath() {
			string userDir;
			if ((userDir = this.GetUsrDir()) != null) {
				return Path.Combine(userDir, "UnuseReference");
			}
			return null;
		}
		/// <summary>
		/// Copies the golden document, by default the TRF document, into the user folder under a
		/// new name; returns null if the user folder or the copy fails.
		/// </summary>
		public string GetCloneTRF(string goldenTRFPath = null) {
			if (goldenTRFPath == null) {
				if ((goldenTRFPath = this.GetTRFPath()) == null) {
					return null;
				}
			}

			string userDir;
			if ((userDir = this.GetUsrDir()) == null) {
				return null;
			}

			// The suffix follows the pattern "_yyyyMMdd_HHmmss", so two clones within the same
			// second share a name and the later copy overwrites the earlier one.
			string timePart = DateTime.Now.ToString("_yyyyMMdd_HHmmss") + ".doc";
			string filename = Path.GetFileNameWithoutExtension(goldenTRFPath) + timePart;
			string cloneFile = Path.Combine(userDir, filename);
			try {
				// Only IOException is caught here; other exceptions from File.Copy reach the
				// caller.
				File.Copy(goldenTRFPath, cloneFile, true);
			}
			catch (IOException e) {
				MessageBox.Show(e.ToString(), "Clone Golden Word File Failed");
				return null;
			}
			return cloneFile;
		}


		/// <summary>
		/// Splits "key,value" item text and resolves global references in it, returning true when
		/// any reference was resolved. rec, when given, is recorded in each referenced global's
		/// referedList.
		/// </summary>
		public bool SolveGlobalParamPair(string sResult, out string sKey, out string sValue,
			assEnumerateParam rec = null) {
			bool refFlag = false;
			sKey = sResult;
			sValue = sResult;
			// The comma must come after the first character; text without one is treated as a
			// single token used as both key and value.
			int ret = sResult.IndexOf(',');
			if (0 < ret) {
				sValue = sResult.Substring(ret + 1);
				// A value beginning with "$" or "-$" is replaced by the referenced global's value.
				if (sValue[0] == '$' || (sValue[0] == '-' && sValue[1] == '$')) {
					sValue = this.SolveGlobalParamToken(sValue, rec);
					refFlag = true;
				}

				sKey = sResult.Substring(0, ret);
				// A key ending in "()" gets the resolved value inserted: "Level(),$Lv" with Lv
				// resolving to "3" gives key "Level(3)".
				if (sKey.EndsWith("()")) {
					sKey = sKey.Substring(0, sKey.Length - 2) + "(" + sValue + ")";
				}
				else if (sKey[0] == '$') {
					// A key starting with '$' is resolved up to its first space and the rest is
					// kept as a suffix: "$Freq MHz" becomes the value of Freq followed by " MHz".
					string suffix = "";
					int subR = sKey.IndexOf(' ');
					if (subR > 0) {
						suffix = sKey.Substring(subR);
						sKey = sKey.Substring(0, subR);
					}
					sKey = this.SolveGlobalParamToken(sKey, rec) + suffix;
					refFlag = true;
				}
			}
			else if (sResult[0] == '$' || (sResult[0] == '-' && sResult[1] == '$')) {
				// Without a comma the whole token is resolved once and used for both key and
				// value.
				sKey = this.SolveGlobalParamToken(sResult, rec);
				sValue = sKey;
				refFlag = true;
			}
			return refFlag;
		}
		/// <summary>
		/// Resolves "$name", "-$name" or "$name" followed by one operator and a number to a string;
		/// returns "" for text not starting with "$" or "-$", for an unknown name, and for
		/// unhandled types.
		/// </summary>
		public string SolveGlobalParamToken(string exp, assEnumerateParam rec = null) {
			bool minus = false;
			// A leading '-' is remembered and stripped so the name always starts at index 1.
			if (exp[0] != '$') {
				if (exp[0] == '-' && exp [1] == '$') {
					exp = exp.Substring(1);
					minus = true;
				}
				else {
					return "";
				}
			}

			string gParamName = null;
			string opToken = null;
			int nIndex;
			// The first operator character ends the name, so a name cannot itself contain one of
			// these characters.
			if (0 < (nIndex = exp.IndexOfAny(new char[] { '/', '*', '+', '-', '%' }))) {
				gParamName = exp.Substring(1, nIndex - 1);
				opToken = exp.Substring(nIndex + 1);
			}
			else {
				gParamName = exp.Substring(1);
			}

			assGlobalBase param = this.FindGlobalParam(gParamName);
			if (param == null) {
				return "";
			}
			string token = "";
			// Without an operator the value depends on the type: "TRUE" or "FALSE" for a check
			// box, the selected button's value for a radio button, the first value for text.
			if (opToken == null) {
				if (param.Type == NODE_TYPE.NODE_CHECK_BOX) {
					token = (param as assGlobalCheckBox).CheckBox.Checked ? "TRUE":"FALSE";
				}
				else if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
					assGlobalRadioBtn radio = param as assGlobalRadioBtn;
					token = radio.RadioBtn.Btns[radio.RadioBtn.Select].Value;
					// Negation is textual: a leading '-' is removed, otherwise one is added, so
					// "-5" becomes "5".
					if (minus) {
						if (token[0] == '-') {
							token = token.Substring(1);
						}
						else {
							token = "-" + token;
						}
					}
				}
				else if (param.Type == NODE_TYPE.NODE_TEXT) {
					token = (param as assTextParam).Variables[0];
					if (minus) {
						if (token[0] == '-') {
							token = token.Substring(1);
						}
						else {
							token = "-" + token;
						}
					}
				}
			}
			else {
				// With an operator the global's numeric value is combined with the number;
				// division and modulo by zero, or an unresolved value, leave the result "".
				double val = param.SolveNumValue();
				double opVal;
				if (val != UNSOLVED_REFERENCE && double.TryParse(opToken, out opVal)) {
					if (minus) {
						val = -val;
					}
					char cOp = exp[nIndex];
					if (
						cOp == '+') {
						token = (val + opVal).ToString();
					}
					else if (cOp == '-') {
						token = (val - opVal).ToString();
					}
					else if (cOp == '*') {
						token = (val * opVal).ToString();
					}
					else if (cOp == '/' && opVal != 0) {
						token = (val / opVal).ToString();
					}
					else if (cOp == '%' && opVal != 0) {
						token = (val % opVal).ToString();
					}
				}
			}
			// Records that rec depends on this global; CreateGlobalParam checks these lists to
			// decide whether a report-table enumeration needs later expansion.
			if (rec != null) {
				if (param.referedList == null) {
					param.referedList = new List<assEnumerateParam>();
				}
				if (!param.referedList.Contains(rec)) {
					param.referedList.Add(rec);
				}
			}
			return token;
		}
		/// <summary>
		/// Evaluates one "$name" token, optionally followed by '@', '&gt;' or '&lt;' and a number;
		/// returns false for text without '$' or for an unknown name.
		/// </summary>
		private bool _solveGlobalParamBoolToken(string token,
			assEnumerateParam rec = null) {
			if (token[0] != '$') {
				return false;
			}
			// The first of '@', '>' or '<' splits the name from its operand; without one the whole
			// token is the name.
			int nIdx = token.IndexOfAny(new char[] { '@', '>', '<' });
			string tokenName;
			if (nIdx > 0) {
				tokenName = token.Substring(0, nIdx);
			}
			else {
				tokenName = token;
			}
			var refParam = FindGlobalParam(tokenName.Substring(1));
			if (refParam == null) {
				return false;
			}
			assGlobalBase globalParam = null; //used for refered list
			bool bRet = false;
			// A check box gives its checked state and ignores any operator.
			if (refParam.Type == NODE_TYPE.NODE_CHECK_BOX) {
				var globalChk = refParam as assGlobalCheckBox;
				globalParam = globalChk;
				bRet = globalChk.CheckBox.Checked;
			}
			else if ( refParam.Type == NODE_TYPE.NODE_RADIO_BUTTON &&
				nIdx > 0) {
				// A radio button compares its selected index with the operand: "$Mode@2" is true
				// when button 2 is selected. int.Parse throws on a non-integer operand.
				var globalRadio = refParam as assGlobalRadioBtn;
				globalParam = globalRadio;
				int val = int.Parse(token.Substring(nIdx + 1));
				if (token[nIdx] == '@') {
					bRet = (globalRadio.RadioBtn.Select == val);
				}
				else if (token[nIdx] == '>') {
					bRet = (globalRadio.RadioBtn.Select > val);
				}
				else if (token[nIdx] == '<') {
					bRet = (globalRadio.RadioBtn.Select < val);
				}
			}
			else if (refParam.Type == NODE_TYPE.NODE_ENUMERATION &&
				nIdx > 0 &&
				token[nIdx] == '@') {
				// An enumeration supports only '@' and returns whether that item is checked.
				assGlobalEnum globalEnm = refParam as assGlobalEnum;
				globalParam = globalEnm;
				int itemIdx = int.Parse(token.Substring(nIdx + 1));
				bRet = globalEnm.CheckedArray[itemIdx];
			}
			else if (refParam.Type == NODE_TYPE.NODE_TEXT &&
				nIdx > 0) {
				// A text global compares its numeric value with '<' or '>'; an unresolved value or
				// unparsable bound gives false.
				assTextParam textParam = refParam as assTextParam;
				globalParam = textParam;
				double val = textParam.SolveNumValue();
				double bound;
				if (UNSOLVED_REFERENCE != val && double.TryParse(token.Substring(nIdx + 1), out bound)) {
					if (token[nIdx] == '<') {
						bRet = (val < bound);
					}
					else if (token[nIdx] == '>') {
						bRet = (val > bound);
					}
				}
			}
			// The dependency is recorded only when one of the typed cases matched.
			if (rec != null && globalParam != null) {
				if (globalParam.referedList == null) {
					globalParam.referedList = new List<assEnumerateParam>();
				}
				if (!globalParam.referedList.Contains(rec)) {
					globalParam.referedList.Add(rec);
				}
			}
			return bRet;
		}
		/// <summary>
		/// Splits at the first "&amp;&amp;", checked before "||", into two tokens. Both tokens are
		/// always evaluated, without short-circuiting, so each one's dependency on rec is recorded.
		/// </summary>
		public bool SolveGlobalParamBoolExpression(string sBoolExp, assEnumerateParam rec = null) {
			bool returnFlag = false;
			int ret;
			if (0 < (ret = sBoolExp.IndexOf("&&"))) {
				string op1 = sBoolExp.Substring(0, ret);
				string op2 = sBoolExp.Substring(ret + 2);
				bool b1 = _solveGlobalParamBoolToken(op1, rec);
				bool b2 = _solveGlobalParamBoolToken(op2, rec);
				returnFlag = b1 && b2;
			}
			else if (0 < (ret = sBoolExp.IndexOf("||"))) {
				string op1 = sBoolExp.Substring(0, ret);
				string op2 = sBoolExp.Substring(ret + 2);
				bool b1 = _solveGlobalParamBoolToken(op1, rec);
				bool b2 = _solveGlobalParamBoolToken(op2, rec);
				returnFlag = b1 || b2;
			}
			else {
				returnFlag = _solveGlobalParamBoolToken(sBoolExp, rec);
			}
			return returnFlag;
		}

		/// <summary>
		/// Reads the next Param element and builds a parameter of its Type, or returns null after a
		/// message, which makes Load fail. parent is null for global parameters and the owning test
		/// otherwise.
		/// </summary>
		private assParamBase _readOneParam(XmlReader reader, assTest parent = null) {
			if (!reader.ReadToFollowing("Param")) {
				MessageBox.Show("Missing ParamItem in Parameter", "Load Standard XML File Failed");
				return null;
			}
			if (reader["Type"] == null) {
				MessageBox.Show("Missing Type attribute in Param", "Load Standard XML File Failed");
				return null;
			}
			NODE_TYPE type = (NODE_TYPE)Convert.ToInt32(reader["Type"]);
			// Category children are the following Param elements in document order, read
			// recursively, whatever their nesting in the XML.
			if (type == NODE_TYPE.NODE_CATEGORY) {
				if (reader["Title"] == null) {
					MessageBox.Show("Missing Title attribute in CategoryNode", "Load Standard XML File Failed");
					return null;
				}
				string title = reader["Title"];
				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in CategoryNode", "Load Standard XML File Failed");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				assCategory category = new assCategory(null);
				category.Name = title;
				category.Children = new assParamBase[count];
				for (int i = 0; i < count; i++) {
					category.Children[i] = _readOneParam(reader, parent);
				}
				return category;
			}
			else if (type == NODE_TYPE.NODE_CHECK_BOX) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in CheckBoxNode", "Load Standard XML File Failed");
					return null;
				}
				string varName = reader["VarName"];
				// Inside a test, a check box named like a global check box returns the global's
				// own object, so test and global share one state; its other attributes are then
				// not read.
				if (parent != null) {
					assParamBase globalParam = this.FindGlobalParam(varName);
					if (globalParam != null &&
						globalParam.Type == NODE_TYPE.NODE_CHECK_BOX) {
						return (globalParam as assGlobalCheckBox).CheckBox;
					}
				}
				assCheckBoxParam checkBox = new assCheckBoxParam(parent);
				checkBox.Name = varName;

				if (reader["Text"] == null) {
					MessageBox.Show("Missing Text attribute in CheckBoxNode", "Load Standard XML File Failed");
					return null;
				}
				checkBox.Text = reader["Text"];
				if (reader["Checked"] == null) {
					MessageBox.Show("Missing Checked attribute in CheckBoxNode", "Load Standard XML File Failed");
					return null;
				}
				checkBox.Checked = (reader["Checked"] == "TRUE");
				return checkBox;
			}
			else if (type == NODE_TYPE.NODE_RADIO_BUTTON) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in RadioButtonNode", "Load Standard XML File Failed");
					return null;
				}
				assRadioBtnParam radioBtn = new assRadioBtnParam(parent);

				radioBtn.Name = reader["VarName"];

				// Without a ValueType the buttons are integer-valued and each value is its index
				// as text, so no Value elements are read for them.
				bool bValueTypeValid = false;
				if (reader["ValueType"] == null) {
					radioBtn.ValueType = API_PARAM_TYPE.PARAM_INT;
					bValueTypeValid = true;
				}
				else {
					radioBtn.ValueType = (API_PARAM_TYPE)Convert.ToInt32(reader["ValueType"]);
				}

				if (reader["Title"] != null) {
					radioBtn.Title = reader["Title"];
				}

				if (reader["Postfix"] != null) {
					radioBtn.Postfix = reader["Postfix"];
				}

				// An unparsable Default is ignored and DefaultValue keeps its previous value;
				// Select starts at DefaultValue once the buttons are read.
				if (reader["Default"] != null) {
					try {
						radioBtn.DefaultValue = Convert.ToInt32(reader["Default"]);
					}
					catch {
					}
				}

				if (!reader.ReadToFollowing("ButtonArray")) {
					MessageBox.Show("Missing ButtonArray attribute in RadioButtonNode", "Load Standard XML File Failed");
					return null;
				}
				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in ButtonArray", "Load Standard XML File Failed");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				radioBtn.Btns = new KeyValuePair<string, string>[count];
				for (int i = 0; i < count; ++i) {
					string label, value;
					if (reader.ReadToFollowing("Label")) {
						label = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing Label attribute in ButtonArray", "Load Standard XML File Failed");
						return null;
					}
					if (bValueTypeValid) {
						radioBtn.Btns[i] = new KeyValuePair<string, string>(label, i.ToString());
					}
					else {
						if (reader.ReadToFollowing("Value")) {
							value = reader.ReadElementContentAsString();
						}
						else {
							MessageBox.Show("Missing Value attribute in ButtonArray", "Load Standard XML File Failed");
							return null;
						}
						radioBtn.Btns[i] = new KeyValuePair<string, string>(label, value);
					}
				}
				radioBtn.Select = radioBtn.DefaultValue;

				return radioBtn;
			}
			else if (type == NODE_TYPE.NODE_NUM_UP_DOWN) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in NumUpDownNode", "Load Standard XML File Failed");
					return null;
				}
				assNumUpDownParam numUpDown = new assNumUpDownParam(parent);
				numUpDown.Name = reader["VarName"];
				if (reader["Title"] != null) {
					numUpDown.Title = reader["Title"];
				}

				if (reader["Postfix"] != null) {
					numUpDown.Postfix = reader["Postfix"];
				}

				// Only the exact text "TRUE" selects a double value.
				if (reader["IsDouble"] == null) {
					MessageBox.Show("Missing IsDouble attribute in NODE_NUM_UP_DOWN", "Load Standard XML File Failed");
					return null;
				}
				if (reader["IsDouble"] == "TRUE") {
					numUpDown.ValueType = API_PARAM_TYPE.PARAM_DOUBLE;
				}
				else {
					numUpDown.ValueType = API_PARAM_TYPE.PARAM_INT;
				}

				// double.TryParse writes 0 to its out field when parsing fails, so a bad Default,
				// Max or Min becomes 0.
				if (reader["Default"] != null) {
					double.TryParse(reader["Default"], out numUpDown.DefaultValue);
				}

				if (reader["Max"] != null) {
					double.TryParse(reader["Max"], out numUpDown.MaxValue);
				}
				if (reader["Min"] != null) {
					double.TryParse(reader["Min"], out numUpDown.MinValue);
				}
				return numUpDown;
			}
			else if (type == NODE_TYPE.NODE_ENUMERATION) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in EnumerationNode", "Load Standard XML File Failed");
					return null;
				}
				assEnumerateParam enumeration = new assEnumerateParam(parent);
				enumeration.Name = reader["VarName"];

				if (reader["ValueType"] == null) {
					MessageBox.Show("Missing ValueType attribute in EnumerationNode", "Load Standard XML File Failed");
					return null;
				}
				enumeration.ValueType = (API_PARAM_TYPE)Convert.ToInt32(reader["ValueType"]);

				if (reader["Clothes"] == null) {
					MessageBox.Show("Missing Clothes attribute in EnumerationNode", "Load Standard XML File Failed");
					return null;
				}
				enumeration.Clothes = (assEnumerateParam.EnumClothes_E)Convert.ToInt32(reader["Clothes"]);

				if (reader["Title"] != null) {
					enumeration.Title = reader["Title"];
				}

				if (reader["Postfix"] != null) {
					enumeration.Postfix = reader["Postfix"];
				}
				// The presence of IsGlobal alone marks the enumeration global; inside a test it
				// also marks it as a mirror of a global enumeration, resolved after the items are
				// read.
				bool bChildParam = false;
				if (reader["IsGlobal"] != null) {
					enumeration.IsGlobal = true;
					if (parent != null) {
						bChildParam = true;
					}
				}

				if (!reader.ReadToFollowing("EnumerateArray")) {
					MessageBox.Show("Missing EnumerateArray attribute in EnumerationNode", "Load Standard XML File Failed");
					return null;
				}
				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in EnumerateArray", "Load Standard XML File Failejbmc d");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				enumeration.Enums = new KeyValuePair<string, string>[count];
				// enmed counts items actually stored, which can fall behind i when items are
				// removed below.
				int enmed = 0;
				for (int i = 0; i < count; ++i) {
					string label, value;
					if (reader.ReadToFollowing("Label")) {
						label = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing Label attribute in EnumerateArray", "Load Standard XML File Failed");
						return null;
					}

					if (reader.ReadToFollowing("Value")) {
						value = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing Value attribute in EnumerateArray", "Load Standard XML File Failed");
						return null;
					}

					// A non-empty label is a literal item; an empty label means the value is an
					// expression to resolve against the globals.
					if (label.Length > 0) {
						enumeration.Enums[enmed++] = new KeyValuePair<string, string>(label, value);
					}
					else {
						// For enumerations that are not test-level mirrors, a conditional
						// expression chooses between two results by evaluating its condition
						// against the globals.
						string exp, okOp, failOp;
						if (!bChildParam &&
							assEnumerateParam.SolveBoolExpression(value,
							out exp, out okOp, out failOp)) {
							string valueOp;
							if (this.SolveGlobalParamBoolExpression(exp, enumeration)) {
								valueOp = okOp;
							}
							else {
								valueOp = failOp;
							}
							// A result of "!" removes the item: the array is shrunk by one and the
							// raw text is saved in BackupList under -(i + 1), so item 0 is saved
							// as -1 and removed items never share an index with kept ones.
							if (valueOp == "!") {
								if (enumeration.BackupList == null) {
									enumeration.BackupList = new List<KeyValuePair<int, string>>();
								}
								enumeration.BackupList.Add(new KeyValuePair<int, string>(
									-(i + 1), value));
								KeyValuePair<string, string>[] tempEnum = new KeyValuePair<string, string>[enumeration.Enums.Length - 1];
								for (int j = 0; j < enmed; ++j) {
									tempEnum[j] = enumeration.Enums[j];
								}
								enumeration.Enums = tempEnum;
							}
							else {
								if (enumeration.BackupList == null) {
									enumeration.BackupList = new List<KeyValuePair<int, string>>();
								}
								// A kept conditional item stores its raw text under its index
								// before the chosen result is resolved into key and value.
								enumeration.BackupList.Add(new KeyValuePair<int, string>(
									i, value));
								string itemKey, itemValue;
								SolveGlobalParamPair(valueOp, out itemKey, out itemValue, enumeration);
								enumeration.Enums[enmed++] = new KeyValuePair<string, string>(
									itemKey, itemValue);
							}
						}
						else {
							// A plain item is resolved as a key and value pair, and its raw text
							// is saved only when it referred to a global.
							string itemKey, itemValue;
							bool refFlag = SolveGlobalParamPair(value, out itemKey, out itemValue, enumeration);
							enumeration.Enums[enmed++] = new KeyValuePair<string, string>(
								itemKey, itemValue);
							if (refFlag) {
								if (enumeration.BackupList == null) {
									enumeration.BackupList = new List<KeyValuePair<int, string>>();
								}
								enumeration.BackupList.Add(new KeyValuePair<int, string>(
									i, value));
							}
						}
					}
				}

				// Mirrors resolve their global by name, trying the text before the last '_' first,
				// so "Freq_2" maps to global "Freq" when that exists.
				if (bChildParam) {
					string name = enumeration.Name;
					int nameIdx = enumeration.Name.LastIndexOf('_');
					if (nameIdx > 0) {
						string subName = enumeration.Name.Substring(0, nameIdx);
						if (null != this.FindGlobalParam(subName)) {
							name = subName;
						}
					}
					assGlobalBase tempGlobal = this.FindGlobalParam(name);
					if (tempGlobal != null && tempGlobal.Type == NODE_TYPE.NODE_ENUMERATION) {
						var tempEnm = (tempGlobal as assGlobalEnum).Enum;
						// With an empty or matching title and the same Clothes, the global's
						// displayed enumeration itself is returned; otherwise this one becomes a
						// sibling sharing the global's Enums array.
						if (enumeration.Title.Length == 0 || enumeration.Title == tempEnm.Title) {
							if (enumeration.Clothes == tempEnm.Clothes) {
								return tempEnm;
							}
						}
						if ((tempGlobal as assGlobalEnum).siblingList == null) {
							(tempGlobal as assGlobalEnum).siblingList = new List<assEnumerateParam>();
						}
						(tempGlobal as assGlobalEnum).siblingList.Add(enumeration);

						enumeration.Enums = tempEnm.Enums;
					}
				}
				return enumeration;
			}
			else if (type == NODE_TYPE.NODE_TEXT) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in TextParamNode", "Load Standard XML File Failed");
					return null;
				}
				string sName = reader["VarName"];

				if (reader["ValueType"] == null) {
					MessageBox.Show("Missing ValueType attribute in TextParamNode", "Load Standard XML File Failed");
					return null;
				}
				API_PARAM_TYPE tyValue = (API_PARAM_TYPE)Convert.ToInt32(reader["ValueType"]);

				string sTitle = null;
				if (reader["Title"] != null) {
					sTitle = reader["Title"];
				}

				string sPostfix = null;
				if (reader["Postfix"] != null) {
					sPostfix = reader["Postfix"];
				}

				// VarName, ValueType and Content are required; Title and Postfix stay null when
				// absent.
				if (reader["Content"] == null) {
					MessageBox.Show("Missing Content attribute in TextParamNode", "Load Standard XML File Failed");
					return null;
				}
				return new assTextParam(parent, reader["Content"]) {
					Name = sName, ValueType = tyValue, Title = sTitle, Postfix = sPostfix
				};
			}
			else if (type == NODE_TYPE.NODE_TABLE) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in TableParamNode", "Load Standard XML File Failed");
					return null;
				}
				string sName = reader["VarName"];

				if (reader["ValueType"] == null) {
					MessageBox.Show("Missing ValueType attribute in TableParamNode", "Load Standard XML File Failed");
					return null;
				}
				API_PARAM_TYPE tyValue = (API_PARAM_TYPE)Convert.ToInt32(reader["ValueType"]);

				string sTitle = null;
				if (reader["Title"] != null) {
					sTitle = reader["Title"];
				}

				string sPostfix = null;
				if (reader["Postfix"] != null) {
					sPostfix = reader["Postfix"];
				}

				// Tab, Row and Col are required and kept as raw strings.
				if (reader["Tab"] == null) {
					MessageBox.Show("Missing Tab attribute in TableParamNode", "Load Standard XML File Failed");
					return null;
				}
				string sTab = reader["Tab"];

				if (reader["Row"] == null) {
					MessageBox.Show("Missing Row attribute in TableParamNode", "Load Standard XML File Failed");
					return null;
				}
				string sRow = reader["Row"];

				if (reader["Col"] == null) {
					MessageBox.Show("Missing Col attribute in TableParamNode", "Load Standard XML File Failed");
					return null;
				}
				string sCol = reader["Col"];

				return new assTableParam(parent) {
					Name = sName, ValueType = tyValue, Title = sTitle, Postfix = sPostfix,
					Tab = sTab, Row = sRow, Col = sCol
				};
			}
			// Unhandled types return null, which makes the caller's load fail.
			return null;
		}


		/// <summary>
		/// Reads the next RunItem element in document order and builds a run step of its Type;
		/// nested steps for conditions and loops are read recursively right after their parent.
		/// </summary>
		private assNodeBase _readOneRun(XmlReader reader, assTest parent = null) {
			if (!reader.ReadToFollowing("RunItem")) {
				MessageBox.Show("Missing RunItem in Run", "Load Standard XML File Failed");
				return null;
			}
			if (reader["Type"] == null) {
				MessageBox.Show("Missing Type attribute in RunItemNode", "Load Standard XML File Failed");
				return null;
			}
			NODE_TYPE type = (NODE_TYPE)Convert.ToInt32(reader["Type"]);

			assNodeBase node = null;
			// Routine, countdown and count-alarm steps share one layout, an API attribute and a
			// ParamArray of Type and Value pairs; API is required for all three but stored only
			// for routines.
			if (type == NODE_TYPE.NODE_ROUTINE || type == NODE_TYPE.NODE_COUNT_DOWN || type == NODE_TYPE.NODE_COUNT_ALARM) {
				if (type == NODE_TYPE.NODE_ROUTINE) {
					node = new assRoutineRun(parent);
				}
				else if (type == NODE_TYPE.NODE_COUNT_ALARM) {
					node = new assCountAlarmRun(parent);
				}
				else if (type == NODE_TYPE.NODE_COUNT_DOWN) {
					node = new assCountDownRun(parent);
				}
				if (reader["API"] == null) {
					MessageBox.Show("Missing API attribute in RoutineNode", "Load Standard XML File Failed");
					return null;
				}

				if (type == NODE_TYPE.NODE_ROUTINE) {
					(node as assRoutineRun).API = reader["API"];
					if (reader["RType"] != null) {
						(node as assRoutineRun).RType = (API_PARAM_TYPE)Convert.ToInt32(reader["RType"]);
					}

					if (reader["ReturnValue"] != null) {
						(node as assRoutineRun).ReturnValue = true;
					}
				}

				if (!reader.ReadToFollowing("ParamArray")) {
					MessageBox.Show("Missing ParamArray attribute in RoutineNode", "Load Standard XML File Failed");
					return null;
				}

				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in ParamArray", "Load Standard XML File Failed");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				if (type == NODE_TYPE.NODE_ROUTINE) {
					(node as assRoutineRun).Arguments
						= new KeyValuePair<API_PARAM_TYPE, string>[count];
				}
				for (int i = 0; i < count; ++i) {
					int paramType;
					if (reader.ReadToFollowing("Type")) {
						paramType = reader.ReadElementContentAsInt();
					}
					else {
						MessageBox.Show("Missing ParamType attribute in ParamArray", "Load Standard XML File Failed");
						return null;
					}

					string value;
					if (reader.ReadToFollowing("Value")) {
						value = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing ParamValue attribute in ParamArray", "Load Standard XML File Failed");
						return null;
					}

					// Count steps take the last Value read as their seconds; routines keep every
					// pair as an argument.
					if (type == NODE_TYPE.NODE_ROUTINE) {
						(node as assRoutineRun).Arguments[i] = new KeyValuePair<API_PARAM_TYPE, string>(
							(API_PARAM_TYPE)paramType, value);
					}
					else if (type == NODE_TYPE.NODE_COUNT_ALARM) {
						(node as assCountAlarmRun).Second = value;
					}
					else if (type == NODE_TYPE.NODE_COUNT_DOWN) {
						(node as assCountDownRun).Second = value;
					}
				}
			}
			else if (type == NODE_TYPE.NODE_IF) {
				// The true-branch steps are read first, then the false-branch steps, each count
				// taken from the IF element's attributes.
				assIFRun ifRun = new assIFRun(parent);

				if (reader["OperandIndex"] == null) {
					MessageBox.Show("Missing OperandIndex attribute in IF", "Load Standard XML File Failed");
					return null;
				}
				ifRun.Operand = (EnumBoolean_E)Convert.ToInt32(reader["OperandIndex"]);

				if (reader["Left"] == null) {
					MessageBox.Show("Missing Left attribute in IF", "Load Standard XML File Failed");
					return null;
				}
				ifRun.LeftValue = reader["Left"];

				if (reader["Right"] == null) {
					MessageBox.Show("Missing Right attribute in IF", "Load Standard XML File Failed");
					return null;
				}
				ifRun.RightValue = reader["Right"];

				if (reader["TrueSetCount"] == null) {
					MessageBox.Show("Missing TrueSetCount attribute in IF", "Load Standard XML File Failed");
					return null;
				}
				int trueCount = Convert.ToInt32(reader["TrueSetCount"]);
				ifRun.TrueSet = new assNodeBase[trueCount];

				if (reader["FalseSetCount"] == null) {
					MessageBox.Show("Missing FalseSetCount attribute in IF", "Load Standard XML File Failed");
					return null;
				}
				int falseCount = Convert.ToInt32(reader["FalseSetCount"]);
				ifRun.FalseSet = new assNodeBase[falseCount];

				for (int i = 0; i < trueCount; ++i) {
					assNodeBase temp;
					if ((temp = _readOneRun(reader, parent)) == null) {
						return null;
					}
					ifRun.TrueSet[i] = temp;
				}
				for (int i = 0; i < falseCount; ++i) {
					assNodeBase temp;
					if ((temp = _readOneRun(reader, parent)) == null) {
						return null;
					}
					ifRun.FalseSet[i] = temp;
				}
				node = ifRun;
			}
			else if (type == NODE_TYPE.NODE_ITERATION) {
				// Iteration and for-loop steps read LoopSetCount child steps in document order,
				// and any child failing makes the whole step null.
				assIterParamRun iterParam = new assIterParamRun(parent);

				if (reader["Param"] == null) {
					MessageBox.Show("Missing Param attribute in IterParam", "Load Standard XML File Failed");
					return null;
				}
				iterParam.Param = reader["Param"];

				if (reader["LoopSetCount"] == null) {
					MessageBox.Show("Missing LoopSetCount attribute in IterParam", "Load Standard XML File Failed");
					return null;
				}
				int loopCount = Convert.ToInt32(reader["LoopSetCount"]);
				iterParam.LoopSet = new assNodeBase[loopCount];
				for (int i = 0; i < loopCount; ++i) {
					assNodeBase temp;
					if ((temp = _readOneRun(reader, parent)) == null) {
						return null;
					}
					iterParam.LoopSet[i] = temp;
				}
				node = iterParam;
			}
			else if (type == NODE_TYPE.NODE_FOR_LOOP) {
				assForLoopRun forLoop = new assForLoopRun(parent);
				if (reader["Start"] == null) {
					MessageBox.Show("Missing Start attribute in ForLoop", "Load Standard XML File Failed");
					return null;
				}
				forLoop.StartValue = reader["Start"];

				if (reader["OperandIndex"] == null) {
					MessageBox.Show("Missing OperandIndex attribute in ForLoop", "Load Standard XML File Failed");
					return null;
				}
				forLoop.Operand = (EnumBoolean_E)Convert.ToInt32(reader["OperandIndex"]);

				if (reader["Stop"] == null) {
					MessageBox.Show("Missing Stop attribute in ForLoop", "Load Standard XML File Failed");
					return null;
				}
				forLoop.StopValue = reader["Stop"];

				if (reader["Step"] == null) {
					MessageBox.Show("Missing Step attribute in ForLoop", "Load Standard XML File Failed");
					return null;
				}
				forLoop.StepValue = reader["Step"];

				if (reader["LoopSetCount"] == null) {
					MessageBox.Show("Missing LoopSetCount attribute in ForLoop", "Load Standard XML File Failed");
					return null;
				}
				int loopCount = Convert.ToInt32(reader["LoopSetCount"]);
				forLoop.LoopSet = new assNodeBase[loopCount];
				for (int i = 0; i < loopCount; ++i) {
					assNodeBase temp;
					if ((temp = _readOneRun(reader, parent)) == null) {
						return null;
					}
					forLoop.LoopSet[i] = temp;
				}
				node = forLoop;
			}
			else if (type == NODE_TYPE.NODE_PROMPT) {
				assPromptRun prompt = new assPromptRun(parent);

				if (reader["Text"] == null) {
					MessageBox.Show("Missing Text attribute in Prompt", "Load Standard XML File Failed");
					return null;
				}
				prompt.Text = reader["Text"];

				if (reader["MustContinue"] != null) {
					prompt.MustContinue = (reader["MustContinue"] == "TRUE");
				}

				if (reader["TableValue"] != null) {
					prompt.TableValue = (reader["TableValue"] == "TRUE");
				}

				// The VariableArray holds Type and Express pairs; Variables stays null when the
				// count is 0.
				if (!reader.ReadToFollowing("VariableArray")) {
					MessageBox.Show("Missing VariableArray attribute in Prompt", "Load Standard XML File Failed");
					return null;
				}
				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in Prompt", "Load Standard XML File Failed");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				if (count > 0) {
					prompt.Variables = new KeyValuePair<API_PARAM_TYPE, string>[count];
				}
				for (int i = 0; i < count; ++i) {
					int varType;
					if (reader.ReadToFollowing("Type")) {
						varType = reader.ReadElementContentAsInt();
					}
					else {
						MessageBox.Show("Missing Variable Type attribute in PassCheckNode", "Load Standard XML File Failed");
						return null;
					}
					string strExpress;
					if (reader.ReadToFollowing("Express")) {
						strExpress = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing Variable Expression attribute in PassCheckNode", "Load Standard XML File Failed");
						return null;
					}
					prompt.Variables[i] = new KeyValuePair<API_PARAM_TYPE, string>(
						(API_PARAM_TYPE)varType, strExpress);
				}
				node = prompt;
			}
			else if (type == NODE_TYPE.NODE_VARIABLE) {
				if (reader["VarName"] == null) {
					MessageBox.Show("Missing VarName attribute in RunTimeVarNode", "Load Standard XML File Failed");
					return null;
				}
				// InitValue, MaxValue and MinValue use double.Parse, so an unparsable number
				// throws and the caller's load fails.
				assVariableRun var = new assVariableRun(parent);
				var.Name = reader["VarName"];
				if (reader["ValueType"] == null) {
					MessageBox.Show("Missing ValueType attribute in RunTimeVarNode", "Load Standard XML File Failed");
					return null;
				}
				var.ValueType = (API_PARAM_TYPE)Convert.ToInt32(reader["ValueType"]);
				if (reader["Prompt"] != null) {
					var.Prompt = reader["Prompt"];
				}
				if (reader["Title"] != null) {
					var.Title = reader["Title"];
				}

				if (reader["Postfix"] != null) {
					var.Postfix = reader["Postfix"];
				}
				if (reader["API"] != null) {
					var.API = reader["API"];
				}
				if (reader["InitValue"] != null) {
					var.InitValue = double.Parse(reader["InitValue"]);
				}
				if (reader["MaxValue"] != null) {
					var.MaxValue = double.Parse(reader["MaxValue"]);
				}
				if (reader["MinValue"] != null) {
					var.MinValue = double.Parse(reader["MinValue"]);
				}
				node = var;
			}
			return node;
		}
		/// <summary>
		/// Reads the next ReportItem and builds a pass check, an ignore table or a hint diagram
		/// from its attributes.
		/// </summary>
		private assNodeBase _readOneReport(XmlReader reader, assTest parent) {
			if (!reader.ReadToFollowing("ReportItem")) {
				MessageBox.Show("Missing ReportItem in Report", "Load Standard XML File Failed");
				return null;
			}
			if (reader["Type"] == null) {
				MessageBox.Show("Missing Type attribute in ReportItemNode", "Load Standard XML File Failed");
				return null;
			}
			NODE_TYPE type = (NODE_TYPE)Convert.ToInt32(reader["Type"]);
			if (type == NODE_TYPE.NODE_PASS_CHECK) {
				assPassCheck passCheck = new assPassCheck(parent);
				passCheck.Content = reader["Content"];
				if (reader["Content"] == null) {
					MessageBox.Show("Missing Content attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}

				if (reader["Max"] == null) {
					MessageBox.Show("Missing Max attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				passCheck.MaxIdx = Convert.ToInt32(reader["Max"]);

				if (reader["Min"] == null) {
					MessageBox.Show("Missing Min attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				passCheck.MinIdx = Convert.ToInt32(reader["Min"]);
				if (reader["Delta"] != null) {
					passCheck.DeltaIdx = Convert.ToInt32(reader["Delta"]);
				}
				if (reader["Default"] != null) {
					passCheck.DefaultIdx = Convert.ToInt32(reader["Default"]);
				}

				// Only the presence of MaxLess or MinLess matters, not their text.
				if (reader["MaxLess"] != null) {
					passCheck.IsMaxLess = true;
				}
				if (reader["MinLess"] != null) {
					passCheck.IsMinMore = true;
				}

				if (reader["ConditionIndex"] == null) {
					MessageBox.Show("Missing ConditionIndex attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				passCheck.CondIdx = Convert.ToInt32(reader["ConditionIndex"]);

				if (reader["ConditionValue"] == null) {
					MessageBox.Show("Missing ConditionValue attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				passCheck.CondValue = reader["ConditionValue"];

				// ConditionValue2 is read only with ConditionIndex2 and may be null when it is
				// absent.
				if (reader["ConditionIndex2"] != null) {
					passCheck.CondIdx2 = Convert.ToInt32(reader["ConditionIndex2"]);
					passCheck.CondValue2 = reader["ConditionValue2"];
				}

				if (!reader.ReadToFollowing("VariableArray")) {
					MessageBox.Show("Missing VariableArray attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				if (reader["Count"] == null) {
					MessageBox.Show("Missing Count attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				int count = Convert.ToInt32(reader["Count"]);
				if (count > 0) {
					passCheck.Checks = new KeyValuePair<API_PARAM_TYPE, string>[count];
				}
				for (int i = 0; i < count; ++i) {
					int varType;
					if (reader.ReadToFollowing("Type")) {
						varType = reader.ReadElementContentAsInt();
					}
					else {
						MessageBox.Show("Missing Variable Type attribute in PassCheckNode", "Load Standard XML File Failed");
						return null;
					}
					string strExpress;
					if (reader.ReadToFollowing("Express")) {
						strExpress = reader.ReadElementContentAsString();
					}
					else {
						MessageBox.Show("Missing Variable Expression attribute in PassCheckNode", "Load Standard XML File Failed");
						return null;
					}
					passCheck.Checks[i] = new KeyValuePair<API_PARAM_TYPE, string>(
						(API_PARAM_TYPE)varType, strExpress);
				}
				return passCheck;
			}
			else if (type == NODE_TYPE.NODE_IGNORE_TABLE) {
				assIgnoreTable igoreTable = new assIgnoreTable(parent);
				if (reader["RowConditionIndex"] == null) {
					MessageBox.Show("Missing RowConditionIndex attribute in IgnoreTable", "Load Standard XML File Failed");
					return null;
				}
				igoreTable.CondRowIdx = (EnumBoolean_E)Convert.ToInt32(reader["RowConditionIndex"]);
				// A negative condition index is replaced by equality.
				if (0 > (int)igoreTable.CondRowIdx) {
					igoreTable.CondRowIdx = EnumBoolean_E.ENUM_BOOLEAN_EQUAL;
				}

				if (reader["RowConditionValue"] == null) {
					MessageBox.Show("Missing RowConditionValue attribute in IgnoreTable", "Load Standard XML File Failed");
					return null;
				}
				igoreTable.CondRow = reader["RowConditionValue"];

				if (reader["ColConditionIndex"] == null) {
					MessageBox.Show("Missing ColConditionIndex attribute in IgnoreTable", "Load Standard XML File Failed");
					return null;
				}
				igoreTable.CondColIdx = (EnumBoolean_E)Convert.ToInt32(reader["ColConditionIndex"]);
				if (0 > (int)igoreTable.CondColIdx) {
					igoreTable.CondColIdx = EnumBoolean_E.ENUM_BOOLEAN_EQUAL;
				}
				if (reader["ColConditionValue"] == null) {
					MessageBox.Show("Missing ColConditionValue attribute in IgnoreTable", "Load Standard XML File Failed");
					return null;
				}
				igoreTable.CondCol = reader["ColConditionValue"];
				return igoreTable;
			}
			else if (type == NODE_TYPE.NODE_HINT_DIAGRAM) {
				assHintDiagram hintDiagram = new assHintDiagram(parent);
				if (reader["FilePath"] == null) {
					MessageBox.Show("Missing FilePath attribute in HintDiagramNode", "Load Standard XML File Failed");
					return null;
				}
				hintDiagram.File = Path.GetFileName(reader["FilePath"]);

				if (reader["ConditionIndex"] == null) {
					MessageBox.Show("Missing ConditionIndex attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				hintDiagram.CondIdx = Convert.ToInt32(reader["ConditionIndex"]);

				if (reader["ConditionValue"] == null) {
					MessageBox.Show("Missing ConditionValue attribute in PassCheckNode", "Load Standard XML File Failed");
					return null;
				}
				hintDiagram.CondValue = reader["ConditionValue"];

				if (reader["ConditionIndex2"] != null) {
					hintDiagram.CondIdx2 = Convert.ToInt32(reader["ConditionIndex2"]);
					hintDiagram.CondValue2 = reader["ConditionValue2"];
				}
				return hintDiagram;
			}
			return null;
		}
		/// <summary>
		/// Rewrites the whole override file with only the globals whose state differs from what the
		/// XML defines. Each saved global takes a line with its name followed by type-specific
		/// lines that _readGlobalParam reads back in the same order.
		/// </summary>
		private void _writeGlobalParam() {
			var fileName = this.GetGlobalParamPath();
			if (fileName == null) {
				return;
			}
			// The writer is closed after the catch; an error part way through leaves the lines
			// written so far.
			StreamWriter sw = null;
			try {
				sw = new StreamWriter(fileName);
				foreach (var vPair in this.GlobalParamsDict) {
					var param = vPair.Value;
					if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
						var radio = param as assGlobalRadioBtn;
						var rArr = radio.RadioBtn;
						List<KeyValuePair<int, string>> btnOtherList
							= new List<KeyValuePair<int, string>>();
						for (int i = 0; i < rArr.Btns.Length; ++i) {
							// A button label containing " :" followed by text carries user-entered
							// text; "Other :abc" saves "abc", and a label ending in " :" is not
							// saved.
							int rOther = rArr.Btns[i].Key.IndexOf(" :");
							if (rOther >= 0 && rOther != rArr.Btns[i].Key.Length - 2) {
								btnOtherList.Add(new KeyValuePair<int, string>(
									i, rArr.Btns[i].Key.Substring(rOther + 2)));
							}
						}
						// A radio button is saved when its selection differs from the default or
						// it has user text, as "select count" followed by "index text" lines.
						if (rArr.Select != rArr.DefaultValue || btnOtherList.Count != 0) {
							sw.WriteLine(radio.Name);
							sw.WriteLine(rArr.Select.ToString() + " " + btnOtherList.Count.ToString());
							for (int i = 0; i < btnOtherList.Count; ++i) {
								sw.WriteLine(btnOtherList[i].Key.ToString() + " "
									+ btnOtherList[i].Value);
							}
						}
					}
					else if (param.Type == NODE_TYPE.NODE_ENUMERATION) {
						var enm = param as assGlobalEnum;
						// An enumeration is saved when it has other entries or its displayed
						// length differs from the parsed one, as the count and indexes of
						// unchecked items, then the count and text of other entries.
						if (enm.CheckedArray != null && (enm.OtherList != null ||
							enm.Enum.Enums.Length != enm.GlobalEnum.Enums.Length)) {
							sw.WriteLine(enm.Name);
							int nCount = 0;
							int[] iArray = new int[enm.CheckedArray.Length];
							for (int i = 0; i < enm.CheckedArray.Length; ++i) {
								if (!enm.CheckedArray[i]) {
									iArray[nCount++] = i;
								}
							}
							sw.WriteLine(nCount.ToString());
							for (int i = 0; i < nCount; ++i) {
								sw.WriteLine(iArray[i].ToString());
							}
							int nOtherCount = (enm.OtherList == null) ? 0 : enm.OtherList.Count;
							sw.WriteLine(nOtherCount.ToString());
							for (int i = 0; i < nOtherCount; ++i) {
								sw.WriteLine(enm.OtherList[i]);
							}
						}
					}
					else if (param.Type == NODE_TYPE.NODE_CHECK_BOX) {
						var global = param as assGlobalCheckBox;
						var chk = global.CheckBox;
						// A check box is saved as its name alone; being listed means it is
						// inverted from its default.
						if (chk.Default != chk.Checked) {
							sw.WriteLine(global.Name);
						}
					}
					else if (param.Type == NODE_TYPE.NODE_TEXT) {
						var textParam = param as assTextParam;
						if (textParam.Variables != null) {
							// Only non-empty text values that differ from their defaults are
							// saved, as a count followed by index and value lines.
							int nCounter = 0;
							for (int i = 0; i < textParam.Variables.Length; ++i) {
								if (textParam.Variables[i] != null &&
									textParam.Variables[i].Length > 0 &&
									textParam.Defaults[i] != textParam.Variables[i]) {
									nCounter++;
								}
							}
							if (nCounter != 0) {
								sw.WriteLine(textParam.Name);
								sw.WriteLine(nCounter.ToString());
								for (int i = 0; i < textParam.Variables.Length; ++i) {
									if (textParam.Variables[i] != null &&
										textParam.Variables[i].Length > 0 &&
										textParam.Defaults[i] != textParam.Variables[i]) {
										sw.WriteLine(i.ToString());
										sw.WriteLine(textParam.Variables[i]);
									}
								}
							}
						}
					}
					else if (param.Type == NODE_TYPE.NODE_TABLE) {
						var tableParam = param as assTableParam;
						// Tables save a count, then one "tab row col" line and one value line per
						// entry.
						if (tableParam.ReportValueList != null && tableParam.ReportValueList.Count > 0) {
							sw.WriteLine(tableParam.Name);
							sw.WriteLine(tableParam.ReportValueList.Count.ToString());
							foreach (var tRpt in tableParam.ReportValueList) {
								sw.Write(tRpt.TabValue.ToString() + " ");
								sw.Write(tRpt.RowValue.ToString() + " ");
								sw.WriteLine(tRpt.ColValue.ToString());
								sw.WriteLine(tRpt.Value.ToString());
							}
						}
					}
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString(), " Save Global Parameter to File Failed");
			}
			if (sw != null) {
				sw.Close();
			}
		}

		public void WriteGlobalParam() {
			this._writeGlobalParam();
		}

		/// <summary>
		/// Reads the override file in the format written by _writeGlobalParam and applies each
		/// entry. Reading stops silently at the first unknown name or truncated entry, keeping what
		/// was already applied; parse errors are caught and shown.
		/// </summary>
		private void _readGlobalParam() {
			var fileName = this.GetGlobalParamPath();
			if (fileName == null) {
				return;
			}

			if (!File.Exists(fileName)) {
				return;
			}

			StreamReader sr = null;
			try{
				sr = new StreamReader(fileName);
				string line;
				while ((line = sr.ReadLine()) != null) {
					// A line that is not a known global name ends reading, since the lines that
					// follow cannot be interpreted.
					var param = this.FindGlobalParam(line);
					if (param == null) {
						sr.Close();
						return;
					}
					if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON) {
						var radio = param as assGlobalRadioBtn;
						var rArr = radio.RadioBtn;
						if ((line = sr.ReadLine())==null) {
							sr.Close();
							return;
						}
						// The first field is the selected index; the optional second is how many
						// user texts follow.
						string[] strArr = line.Split(new char[]{' '});
						int nVal = int.Parse(strArr[0]);
						if (nVal != rArr.Select) {
							radio.SetSelect(nVal);
						}
						if (strArr.Length == 2) {
							int nCount = int.Parse(strArr[1]);
							for (int i = 0; i < nCount; ++i) {
								if ((line = sr.ReadLine()) == null) {
									sr.Close();
									return;
								}
								int k = line.IndexOf(' ');
								if (k >= 0) {
									string key = line.Substring(0, k);
									string val = line.Substring(k + 1);
									int btnIdx = int.Parse(key);
									if (btnIdx >= 0 && btnIdx < rArr.Btns.Length) {
										// User text is appended to the button label and becomes
										// its value, so label "Other :" with "abc" yields key
										// "Other :abc" and value "abc".
										rArr.Btns[btnIdx] = new
											KeyValuePair<string, string>(
											rArr.Btns[btnIdx].Key + val, val);
									}
								}
							}
						}
					}
					else if (param.Type == NODE_TYPE.NODE_ENUMERATION) {
						var enm = param as assGlobalEnum;
						if ((line = sr.ReadLine()) == null) {
							sr.Close();
							return;
						}
						int nCount = int.Parse(line);
						for (int i = 0; i < nCount; ++i) {
							if ((line = sr.ReadLine()) == null) {
								sr.Close();
								return;
							}
							// Listed indexes are unchecked and out-of-range indexes are ignored;
							// the other entries then replace the list and UpdateEnum refreshes the
							// enumeration.
							int j = int.Parse(line);
							if (j >= 0 && j < enm.CheckedArray.Length) {
								enm.CheckedArray[j] = false;
							}
						}
						if ((line = sr.ReadLine()) == null) {
							sr.Close();
							return;
						}
						int nOtherCount = int.Parse(line);
						if (nOtherCount > 0) {
							enm.OtherList = new List<string>();
							for (int i = 0; i < nOtherCount; ++i) {
								if ((line = sr.ReadLine()) == null) {
									sr.Close();
									return;
								}
								enm.OtherList.Add(line);
							}
						}
						enm.UpdateEnum();
					}
					else if (param.Type == NODE_TYPE.NODE_CHECK_BOX) {
						var global = param as assGlobalCheckBox;
						var chk = global.CheckBox;
						// A listed check box is set to the inverse of its default.
						chk.Checked = !chk.Default;
					}
					else if (param.Type == NODE_TYPE.NODE_TEXT) {
						var textParam = param as assTextParam;
						if ((line = sr.ReadLine()) == null) {
							sr.Close();
							return;
						}
						// Each saved text value is an index line and a value line; an index beyond
						// the values is read but not applied.
						int nCount = int.Parse(line);
						for (int i = 0; i < nCount; ++i) {
							if ((line = sr.ReadLine()) == null) {
								sr.Close();
								return;
							}
							int j = int.Parse(line);
							if ((line = sr.ReadLine()) == null) {
								sr.Close();
								return;
							}
							if (textParam.Variables != null &&
								textParam.Variables.Length > j) {
								textParam.Variables[j] = line;
							}
						}
					}
					else if (param.Type == NODE_TYPE.NODE_TABLE) {
						var tableParam = param as assTableParam;
						if ((line = sr.ReadLine()) == null) {
							sr.Close();
							return;
						}
						// The table's report values are replaced, not merged, once the count line
						// is read.
						tableParam.ReportValueList = new List<assReportValue>();
						int nCount = int.Parse(line);
						for (int i = 0; i < nCount; ++i) {
							if ((line = sr.ReadLine()) == null) {
								sr.Close();
								return;
							}
							string[] tStrArr = line.Split(new char[]{' '},
								StringSplitOptions.RemoveEmptyEntries);
							// Each entry needs exactly three numbers, written as tab, row and
							// column.
							if (3 != tStrArr.Length) {
								sr.Close();
								return;
							}
							int nTab = int.Parse(tStrArr[0]);
							int nRow = int.Parse(tStrArr[1]);
							int nCol = int.Parse(tStrArr[2]);

							if ((line = sr.ReadLine()) == null) {
								sr.Close();
								return;
							}
							float value = float.Parse(line);
							// The constructor takes row, column and tab, in a different order from
							// the file.
							assReportValue rptV = new assReportValue(nRow, nCol, nTab, null);
							rptV.Value = value;
							tableParam.ReportValueList.Add(rptV);
						}
					}
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString(), " Load Global Parameter from File Failed");
			}
			if (sr != null) {
				sr.Close();
			}
		}
		/// <summary>
		/// Deletes the saved overrides; values already in memory keep their state until the
		/// standard is loaded again.
		/// </summary>
		public void CleanGlobalParameter() {
			var fileName = this.GetGlobalParamPath();
			if (fileName == null) {
				return;
			}

			if (!File.Exists(fileName)) {
				return;
			}
			try {
				File.Delete(fileName);
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString(), "Delete Global Parameter File Failed");
			}
		}

		/// <summary>
		/// Clears the stored report values of every test of every record.
		/// </summary>
		public void CleanReportValue() {
			foreach (var rec in this.Records) {
				foreach (var tst in rec.Tests) {
					tst.CleanReportValue();
				}
			}
		}

		/// <summary>
		/// assRecord.InitEnableParam returns an empty string when the text parses as a global
		/// condition, which is then checked by CheckGlobalEnable; otherwise only the literal "true"
		/// counts as true.
		/// </summary>
		private bool _evalOneBoolExp(string oneExp) {
			string lTag;
			decimal lVal;
			EnumBoolean_E op;
			if (0 == assRecord.InitEnableParam(oneExp, out lTag, out lVal, out op).Length) {
				return this.CheckGlobalEnable(lTag, lVal, op);
			}
			else {
				// This literal is how parenthesized groups already reduced by EvalBoolExp re-enter
				// evaluation.
				if (oneExp == "true") {
					return true;
				}
				else {
					return false;
				}
			}
		}

		/// <summary>
		/// Handles at most one "&amp;&amp;" or "||", searched in that order at its first
		/// occurrence, with an optional leading '!' on each side; evaluation short-circuits once
		/// the result is known.
		/// </summary>
		private bool _evalBoolExp(string exp) {
			string oneExp;
			bool bRet;
			int ret;
			if (0 < (ret = exp.IndexOf("&&"))) {
				bool isNot = (exp[0] == '!');
				if (isNot) {
					oneExp = exp.Substring(1, ret - 1);
				}
				else {
					oneExp = exp.Substring(0, ret);
				}
				bRet = _evalOneBoolExp(oneExp);
				if (isNot) {
					bRet = !bRet;
				}
				if (!bRet) {
					return false;
				}

				// The second operand starts two characters after the operator and may have its own
				// '!'.
				isNot = (exp[ret + 2] == '!');
				if (isNot) {
					oneExp = exp.Substring(ret + 3);
				}
				else {
					oneExp = exp.Substring(ret + 2);
				}
				bRet = _evalOneBoolExp(oneExp);
				if (isNot) {
					bRet = !bRet;
				}
				return bRet;
			}
			else if (0 < (ret = exp.IndexOf("||"))) {
				// The "||" case mirrors the "&&" one but stops early on a true first operand.
				bool isNot = (exp[0] == '!');
				if (isNot) {
					oneExp = exp.Substring(1, ret - 1);
				}
				else {
					oneExp = exp.Substring(0, ret);
				}
				bRet = _evalOneBoolExp(oneExp);
				if (isNot) {
					bRet = !bRet;
				}
				if (bRet) {
					return true;
				}

				isNot = (exp[ret + 2] == '!');
				if (isNot) {
					oneExp = exp.Substring(ret + 3);
				}
				else {
					oneExp = exp.Substring(ret + 2);
				}
				bRet = _evalOneBoolExp(oneExp);
				if (isNot) {
					bRet = !bRet;
				}
				return bRet;
			}
			else {
				// Without an operator the whole text is one condition, possibly negated.
				bool isNot = (exp[0] == '!');
				if (isNot) {
					oneExp = exp.Substring(1);
				}
				else {
					oneExp = exp;
				}
				bRet = _evalOneBoolExp(oneExp);
				if (isNot) {
					bRet = !bRet;
				}
				return bRet;
			}
		}

		/// <summary>
		/// Replaces each parenthesized group, first '(' with the first ')' after it, by "true" or
		/// "false" and repeats until none remain: "(a||b)&amp;&amp;c" becomes "true&amp;&amp;c". A
		/// '(' without a closing ')' makes the result false.
		/// </summary>
		public bool EvalBoolExp(string exp) {
			int bracket1;
			while (0 <= (bracket1 = exp.IndexOf('('))) {
				int bracket2 = exp.IndexOf(')', bracket1 + 1);
				if (bracket2 <= 0) {
					return false;
				}
				bool bRet = _evalBoolExp(exp.Substring(bracket1 + 1, bracket2 - bracket1 - 1));
				exp = exp.Substring(0, bracket1) +
					(bRet ? "true" : "false") + exp.Substring(bracket2 + 1);
			}

			return _evalBoolExp(exp);
		}

		/// <summary>
		/// Set during one EvalTRF call when any referenced global is not passing; read afterwards
		/// through EvalTRF_ResultFail.
		/// </summary>
		bool _EvalTRF_ResultFail;

		public bool EvalTRF_ResultFail() {
			return _EvalTRF_ResultFail;
		}

		/// <summary>
		/// The flag is reset first so it reflects only this evaluation.
		/// </summary>
		public string EvalTRF(string exp) {
			_EvalTRF_ResultFail = false;
			return _EvalTRF(exp);
		}
		/// <summary>
		/// Evaluates either a conditional "condition?true:false" or a single reference such as
		/// "$name", "$name:PASS", "$a~$b unit" or "$name" with an arithmetic operator and number.
		/// The reference forms assume the first character is '$', since it is skipped unread.
		/// </summary>
		string _EvalTRF(string exp) {
			exp = exp.TrimStart(new char[] { ' ' });
			exp = exp.TrimEnd(new char[] { ' ' });
			int idx = exp.IndexOf('?');
			if (idx > 0) {
				string boolExp = exp.Substring(0, idx);
				int idx2 = -1;
				// When the true branch starts with a quote, the separator is searched outside
				// quotes; if one is found but the expression ends with two quote characters, it is
				// discarded and everything after '?' becomes the true branch.
				if (assTest.IsQuote(exp[idx + 1])) {
					if (0 < (idx2 = assTest.IndexOfQuote(exp, idx + 2, ":")) &&
						assTest.IsQuote(exp[exp.Length - 1]) &&
						assTest.IsQuote(exp[exp.Length - 2])
						) {
						idx2 = -1;
					}
				}
				else {
					idx2 = exp.IndexOf(':', idx + 1);
				}

				string trueStr = null,
					falseStr = null;
				// When idx2 points at the closing quote rather than ':', the quote stays in the
				// true branch and the ':' after it is skipped.
				if (idx2 > 0) {
					if (exp[idx2] == ':') {
						trueStr = exp.Substring(idx + 1, idx2 - (idx + 1));
						falseStr = exp.Substring(idx2 + 1);
					}
					else {
						trueStr = exp.Substring(idx + 1, idx2 - idx);
						falseStr = exp.Substring(idx2 + 2);
					}
				}
				else {
					trueStr = exp.Substring(idx + 1);
				}

				// The chosen branch has its quotes removed and is evaluated again when it starts
				// with "$" or "($"; a false condition without a false branch gives "".
				if (this.EvalBoolExp(boolExp)) {
					trueStr = assTest.RemoveQuote(trueStr);
					if (trueStr[0] == '$' || (trueStr[0]=='(' && trueStr[1]=='$')) {
						trueStr = this._EvalTRF(trueStr);
					}
					return trueStr;
				}
				else {
					if (falseStr != null) {
						falseStr = assTest.RemoveQuote(falseStr);
						if (falseStr[0] == '$' || (falseStr[0] == '(' && falseStr[1] == '$')) {
							falseStr = this._EvalTRF(falseStr);
						}
						return falseStr;
					}
					else {
						return "";
					}
				}
			}

			string refToken = null;
			string opToken = null;
			int nIndex;
			// The name ends at the first ':', '~' or arithmetic operator, and the rest is the
			// operand.
			if (0 < (nIndex = exp.IndexOfAny(new char[] { ':', '/', '*', '+', '-', '%', '~' }))) {
				refToken = exp.Substring(1, nIndex - 1);
				opToken = exp.Substring(nIndex + 1);
			}
			else {
				refToken = exp.Substring(1);
			}

			var param = this.FindGlobalParam(refToken);
			if (param == null) {
				return "";
			}
			// A plain reference returns the global's text value and marks the result failed when
			// the global is not passing; a null value gives "".
			if (opToken == null) { //Solve value
				if (!param.IsPass()) {
					this._EvalTRF_ResultFail = true;
				}
				string value = param.SolveStrValue();
				if (value != null) {
					return value;
				}
			}
			else {
				char cOp = exp[nIndex];
				// ":PASS" yields "P" or "F" and marks failure on "F".
				if (cOp == ':') {
					if (opToken == "PASS") {
						if (param.IsPass()) {
							return "P";
						}
						else {
							this._EvalTRF_ResultFail = true;
							return "F";
						}
					}
				}
				else if (cOp == '~') {
					// A range joins two values with " ~ ". The end is literal text or another
					// "$name" with an optional suffix after a space: with Lo "1" and Hi "5",
					// "$Lo~$Hi MHz" gives "1 ~ 5 MHz".
					string strVal = param.SolveStrValue();
					string rangeEnd = "";
					if ('$' == opToken[0]) {
						int spaceIdx;
						if ((spaceIdx = opToken.IndexOf(' ')) > 0) {
							refToken = opToken.Substring(1, spaceIdx - 1);
						}
						else {
							refToken = opToken.Substring(1);
						}
						param = this.FindGlobalParam(refToken);
						if (param != null) {
							rangeEnd = param.SolveStrValue();
						}
						if (spaceIdx > 0) {
							rangeEnd += opToken.Substring(spaceIdx);
						}
					}
					else {
						rangeEnd = opToken;
					}
					return strVal + " ~ " + rangeEnd;
				}

				// Arithmetic forms combine the numeric value with the operand; unresolved values,
				// unparsable operands and division or modulo by zero give "".
				double val = param.SolveNumValue();
				if (val == UNSOLVED_REFERENCE) {
					return "";
				}
				double opVal;
				if (!double.TryParse(opToken, out opVal)) {
					return "";
				}

				if (cOp == '+') {
					return (val + opVal).ToString();
				}
				else if (cOp == '-') {
					return (val - opVal).ToString();
				}
				else if (cOp == '*') {
					return (val * opVal).ToString();
				}
				else if (cOp == '/' && opVal != 0) {
					return (val / opVal).ToString();
				}
				else if (cOp == '%' && opVal != 0) {
					return (val % opVal).ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Averages per-record completion over records reporting a non-negative percentage and
		/// counts, through the out values, those records and the ones above 98. Returns -1 when no
		/// record reports one; integer division truncates, so 100, 50 and 33 average to 61.
		/// </summary>
		public int CompletePercent(out int nRecordPercent, out int nRecordPercent100) {
			nRecordPercent = 0;
			nRecordPercent100 = 0;
			int nTotalPercent = 0;
			foreach (var rec in this.Records) {
				if (rec.Tests != null &&
					rec.Tests.Length != 0) {

					// A record whose first test has no row or column index and carries this exact
					// description takes its percentage from the first reference standard record
					// with the same Index.
					assRecord refRecord = null;
					if (this.RefStandard != null &&
						rec.Tests[0].Report.RowIdx == -1 &&
						rec.Tests[0].Report.ColIdx == -1 &&
						rec.Tests[0].Descript == "Descprition") {
						foreach (var refStd in this.RefStandard) {
							foreach (var refRd in refStd.Records) {
								if (refRd.Index == rec.Index) {
									refRecord = refRd;
									break;
								}
							}
							if (refRecord != null) {
								break;
							}
						}
					}
					int nPercent = (refRecord != null) ?
						refRecord.CompletePercent() : rec.CompletePercent();
					if (nPercent >= 0) {
						nRecordPercent++;
						nTotalPercent += nPercent;
						if (nPercent > 98) {
							nRecordPercent100++;
						}
					}
				}
			}
			if (nRecordPercent == 0) {
				return -1;
			}
			return nTotalPercent / nRecordPercent;
		}

		/// <summary>
		/// Standards without an SDK check out a TRF license and discard the expiry days; the others
		/// ask their SDK for a license by Name.
		/// </summary>
		public bool CheckoutLicense(out string sErrMsg) {
			sErrMsg = null;
			if (this.SDK == null) {
				int days;
				return this.CheckoutTRFLicense(out sErrMsg, out days);
			}
			return this.SDK.CheckoutLicense(this.Name);
		}
		/// <summary>
		/// Returns false at once when an SDK is present. Otherwise the Name is mapped to a product
		/// and checked out through the server login, and nExpireDays stays -1 unless that call sets
		/// it.
		/// </summary>
		public bool CheckoutTRFLicense(out string sErrMsg, out int nExpireDays) {
			sErrMsg = null;
			nExpireDays = -1;
			if (this.SDK != null) {
				return false;
			}
			string prod = LicenseManager.StdNameToTRFProd(this.Name);
			return MivoZa.ServerLoginForm.Checkout(prod, out sErrMsg, out nExpireDays);
		}
		/// <summary>
		/// Writes the full name of each unused reference standard, one per line, replacing the
		/// previous file.
		/// </summary>
		public void WriteUnuseRefStd() {
			var fileName = this.GetUnuseRefPath();
			if (fileName == null) {
				return;
			}
			StreamWriter sw = null;
			try {
				sw = new StreamWriter(fileName);
				for (int i = 0; i < this.RefStandard.Length; ++i) {
					if (!this.RefStandardUsedArray[i]) {
						sw.WriteLine(this.RefStandard[i].GetFullName());
					}
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString(), " Save Unused Reference to File Failed");
			}
			if (sw != null) {
				sw.Close();
			}
		}

		/// <summary>
		/// Only marks matching references unused and never sets a flag back to true, so callers
		/// reset the flags first as ResetUnuseRef does; lines matching no reference are ignored.
		/// </summary>
		public void ReadUnuseRefStd() {
			var fileName = this.GetUnuseRefPath();
			if (fileName == null) {
				return;
			}

			if (!File.Exists(fileName)) {
				return;
			}

			StreamReader sr = null;
			try {
				sr = new StreamReader(fileName);
				string line;
				while ((line = sr.ReadLine()) != null) {
					for (int i = 0; i < this.RefStandard.Length; ++i) {
						if (this.RefStandard[i].GetFullName() == line) {
							this.RefStandardUsedArray[i] = false;
							break;
						}
					}
				}
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString(), " Load Global Parameter from File Failed");
			}
			if (sr != null) {
				sr.Close();
			}
		}

		/// <summary>
		/// Marks every reference used and then applies the saved unused list, so the flags match
		/// the file exactly.
		/// </summary>
		public void ResetUnuseRef() {
			if (this.RefStandardUsedArray == null) {
				return;
			}
			for (int i = 0; i < this.RefStandardUsedArray.Length; ++i) {
				this.RefStandardUsedArray[i] = true;
			}
			this.ReadUnuseRefStd();
		}
	}
}
