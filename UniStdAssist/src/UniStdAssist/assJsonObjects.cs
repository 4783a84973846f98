/*
 * Holds the JSON-mapped parameter nodes of a standard's tests and global parameters, plus the
 * logic that keeps them in step. Each node keeps an untyped Parent, a test for plain params and a
 * standard for globals, and GetVoidValue turns one enum entry into a typed value, solving
 * expressions through the parent test. When a global check box, radio button or enum changes, it
 * notifies the enumeration params in its referedList, which re-solve, hide or restore entries
 * recorded in BackupList and pass the result to sibling params. assGlobalEnum rebuilds its Enum
 * lists from the checked base entries plus user-added others after every edit.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace UniStdAssist
{
    public class assNodeBase
    {
        public NODE_TYPE Type { get; protected set; }

        /// <summary>
        /// Parent is untyped: Test() and Standard() just cast it, so calling the one that does not
        /// match the parent's real type throws InvalidCastException.
        /// </summary>
        public Object Parent { get; protected set; }
        public void SetParent(Object parent)
        {
            Parent = parent;
        }

        public assTest Test()
        {
            return (assTest)Parent;
        }
    }

	public class assParamBase : assNodeBase
	{
        [JsonProperty(PropertyName = "Name")]
        public String Name;
		[JsonProperty(PropertyName = "ValueType")]
		public API_PARAM_TYPE ValueType;

        /// <summary>
        /// Converts entry idx into a value of ValueType, trying Value before Key; e.g. ("Low","5")
        /// as PARAM_INT gives 5. An idx outside the array, or a type not handled below, returns
        /// null.
        /// </summary>
        public Object GetVoidValue(KeyValuePair<String, String>[] Enums, int idx)
        {
            if(idx < 0 || idx >= Enums.Length) return null;

			// The >= test treats PARAM_INT_ENUM and every enum member declared after it as
			// integers too.
			if (API_PARAM_TYPE.PARAM_INT == ValueType || ValueType >= API_PARAM_TYPE.PARAM_INT_ENUM) {
				int i = 0;
                // If neither string is a literal, Value is solved as an expression by the parent
                // test; with no parent, or an unsolved reference, the result is 0.
                if (!Int32.TryParse(Enums[idx].Value, out i) && !Int32.TryParse(Enums[idx].Key, out i)) {
                    i = 0;
					if (Parent != null) {
						double d = ((assTest)Parent).SolveDoubleExp(Enums[idx].Value, null);
						if (d != assTest.UNSOLVED_REFERENCE) {
							// Rounds half up, e.g. 2.5 gives 3, -2.5 gives -2 and -2.7 gives -3.
							i = (int)Math.Floor(d+0.5);
						}
					}
				}
				return i;
            } else if (ValueType == API_PARAM_TYPE.PARAM_DOUBLE) {
                double d = 0;
				if (!Double.TryParse(Enums[idx].Value, out d) && !Double.TryParse(Enums[idx].Key, out d)) {
					// A non-numeric Value that starts with '#' yields null instead of being
					// solved.
					if (Enums[idx].Value[0] == '#') return null;
					// As in the integer branch, an expression needs a parent test; without one
					// the value is 0.
					double e = (Parent != null) ? ((assTest)Parent).SolveDoubleExp(Enums[idx].Value, null) : 0;
					if (e != assTest.UNSOLVED_REFERENCE) {
						d = e;
					} else {
						d = 0;
					}
				}
				return d;
            } else if (ValueType == API_PARAM_TYPE.PARAM_FLOAT) {
                float f = 0;
                // Floats take literals only; anything else becomes 0 with no expression solving.
                if (!Single.TryParse(Enums[idx].Value, out f) && !Single.TryParse(Enums[idx].Key, out f)) {
                    f = 0;
                }
                return f;
            } else if (ValueType == API_PARAM_TYPE.PARAM_BOOL) {
                // Only the exact uppercase string "TRUE" gives true.
                return (Enums[idx].Value == "TRUE");
            } else if (ValueType == API_PARAM_TYPE.PARAM_CHAR_PTR) {
                return Enums[idx].Value;
            }
            return null;
        }
	}

    /// <summary>
    /// Base of the global parameters owned by a standard; the raw name can carry an enable
    /// condition that makes this global depend on another one.
    /// </summary>
    public class assGlobalBase : assParamBase
    {
        [JsonProperty(PropertyName = "EnableParam")]
        public String EnableParam { get; protected set; }
        [JsonProperty(PropertyName = "EnableParamIdx")]
        public int EnableParamIdx { get; protected set; }
        [JsonProperty(PropertyName = "EnableOp")]
        public EnumBoolean_E EnableOp { get; protected set; }
        [JsonIgnore]
        public List<assEnumerateParam> referedList;
        [JsonProperty(PropertyName = "Refered")]
        public bool Refered;
        [JsonProperty(PropertyName = "EnableRefered")]
        public bool EnableRefered;

        public assStandard Standard()
        {
            return (assStandard)Parent;
        }

        /// <summary>
        /// assRecord.InitEnableParam splits the raw name into the bare Name and the enable
        /// parameter, index and operator; with no argument, the current Name is parsed again. If
        /// the condition names a global the standard can find, that global is marked Refered.
        /// </summary>
        public void SetName(string name = null)
        {
            if(name == null) {
                name = Name;
            }
            string sEnableParam;
            EnumBoolean_E eOp;
            decimal decParamEnumIdx;
            Name = assRecord.InitEnableParam(name, out sEnableParam, out decParamEnumIdx, out eOp);

            EnableParam = sEnableParam;
            EnableParamIdx = (int)decParamEnumIdx;
            EnableOp = eOp;

            if(IsRefering()) {
                assGlobalBase referredGlobal;
                if((referredGlobal = Standard().FindGlobalParam(EnableParam)) != null) {
                    referredGlobal.Refered = true;
                }
            }
        }

        public bool IsRefering() { return EnableParam != null && EnableParam.Length > 0; }

        /// <summary>
        /// A global with no condition is always enabled; otherwise the standard checks EnableParam
        /// at EnableParamIdx with EnableOp.
        /// </summary>
        public bool IsEnabled()
        {
            if(!IsRefering()) return true;
            return Standard().CheckGlobalEnable(EnableParam, EnableParamIdx, EnableOp);
        }

        /// <summary>
        /// Base defaults: pass, unsolved number and null string; each subclass overrides only the
        /// ones it supports.
        /// </summary>
        public virtual bool IsPass()
        {
            return true;
        }

        public virtual double SolveNumValue()
        {
            return assStandard.UNSOLVED_REFERENCE;
        }

        public virtual string SolveStrValue()
        {
            return null;
        }
    }

	public class assCheckBoxParam : assParamBase
    {
		[JsonProperty(PropertyName = "Text")]
        public String Text;
		[JsonProperty(PropertyName = "Checked")]
        public bool Checked;
		[JsonProperty(PropertyName = "Default")]
        public bool Default;
		[JsonProperty(PropertyName = "IsGlobal")]
        public bool IsGlobal;
        public assCheckBoxParam(assTest parent)
        {
            this.Parent = parent;
            this.Type = NODE_TYPE.NODE_CHECK_BOX;
            this.ValueType = API_PARAM_TYPE.PARAM_BOOL;
        }
    }
    public class assGlobalCheckBox : assGlobalBase
    {
		[JsonProperty(PropertyName = "CheckBox")]
        public assCheckBoxParam CheckBox;

        public assGlobalCheckBox(assStandard parent) { this.Type = NODE_TYPE.NODE_CHECK_BOX; this.Parent = parent; }
        /// <summary>
        /// The new state is stored before dependents are notified, so they read the updated value
        /// when they re-solve entries that mention this checkbox's name.
        /// </summary>
        public void SetChecked(bool value)
        {
            CheckBox.Checked = value;
            if (referedList != null) {
                foreach (assEnumerateParam param in referedList) {
                    param.ReferGlobalParamChanged(CheckBox.Name, Standard());
                }
            }
        }

        public override bool IsPass() {
            return CheckBox.Checked;
        }

        public override string SolveStrValue() {
            if (CheckBox.Checked) return CheckBox.Text;
			// An unchecked box gives the text quoted after NOT, e.g. NOT "Shielded".
			return "NOT \"" + CheckBox.Text + "\"";
        }
    }
    public class assRadioBtnParam : assParamBase
    {
		[JsonProperty(PropertyName = "Title")]
        public String Title;
		[JsonProperty(PropertyName = "Postfix")]
        public String Postfix;
		[JsonProperty(PropertyName = "DefaultValue")]
        public int DefaultValue;
		[JsonProperty(PropertyName = "Btns")]
        public KeyValuePair<String, String>[] Btns;
		[JsonProperty(PropertyName = "Select")]
        public int Select;
		
        public assRadioBtnParam(assTest parent) { this.Parent = parent; this.Type = NODE_TYPE.NODE_RADIO_BUTTON; }
		/// <summary>
		/// A key containing " :" marks a free-text "other" button; a key that ends with " :" has no
		/// text filled in yet.
		/// </summary>
		public static bool IsOther(string key)		{	return key.Contains(" :");	}
		public static bool IsOtherEmpty(string key)	{	return key.EndsWith(" :");	}
		public bool IsOther(int btnIdx)				{	return IsOther(Btns[btnIdx].Key);		}
		public bool IsOtherEmpty(int btnIdx)		{	return IsOtherEmpty(Btns[btnIdx].Key);	}
		public bool IsOtherSelected()				{	return IsOther(Select);					}
		/// <summary>
		/// The key is kept up to and including " :" and value is appended, with value also stored
		/// as the entry's value; e.g. "Other :" with "12" becomes ("Other :12","12"). Keys without
		/// " :" are left unchanged.
		/// </summary>
		public void SetOther(int idx, string value) {
			int colonIdx = Btns[idx].Key.IndexOf(" :");	if(colonIdx < 0)	return;
			Btns[idx] = new KeyValuePair<String,String>(Btns[idx].Key.Substring(0,colonIdx+2)+value, value);
		}

        public Object GetVoidValue(int idx) {
            return GetVoidValue(Btns, idx);
        }
    }
    public class assGlobalRadioBtn : assGlobalBase
    {
		[JsonProperty(PropertyName = "RadioBtn")]
        public assRadioBtnParam RadioBtn;

        public assGlobalRadioBtn(assStandard parent) { this.Type = NODE_TYPE.NODE_RADIO_BUTTON; this.Parent = parent; }
        /// <summary>
        /// Unlike the checkbox, this also calls the standard's GlobalEnumUpdated after notifying
        /// dependents, but only when referedList is set.
        /// </summary>
        public void SetSelect(int sel)
        {
            RadioBtn.Select = sel;
            if (referedList != null) {
                foreach (assEnumerateParam item in referedList) {
                    item.ReferGlobalParamChanged(RadioBtn.Name, Standard());
                }
                Standard().GlobalEnumUpdated();
            }
        }

        public void SetOther(int idx, string value) {
            RadioBtn.SetOther(idx, value);
        }

        /// <summary>
        /// The number is the selected index, not the button's value.
        /// </summary>
        public override double SolveNumValue() {
            return RadioBtn.Select;
        }

        public override string SolveStrValue() {
            // The string is the selected button's key, including any filled-in other text.
            return RadioBtn.Btns[RadioBtn.Select].Key;
        }
    }

    public class assNumUpDownParam : assParamBase
    {
		[JsonProperty(PropertyName = "Title")]
        public String Title;
		[JsonProperty(PropertyName = "Postfix")]
        public String Postfix;
		[JsonProperty(PropertyName = "DefaultValue")]
        public double DefaultValue;
		[JsonProperty(PropertyName = "MaxValue")]
        public double MaxValue;
		[JsonProperty(PropertyName = "MinValue")]
        public double MinValue;
        public assNumUpDownParam(assTest parent) { this.Parent = parent; this.Type = NODE_TYPE.NODE_NUM_UP_DOWN; }
    }

    public class assEnumerateParam : assParamBase
    {
        public enum EnumClothes_E
        {
            ENUM_CLOTH_RADIO_BUTTON = 0,
            ENUM_CLOTH_INDEX_PRE,
            ENUM_CLOTH_REPORT_TABLE
        }
        [JsonProperty(PropertyName = "Clothes")]
        public EnumClothes_E Clothes;
        [JsonProperty(PropertyName = "Title")]
        public String Title;
        [JsonProperty(PropertyName = "Postfix")]
		public String Postfix;
        [JsonProperty(PropertyName = "IsGlobal")]
        public bool IsGlobal;
        [JsonProperty(PropertyName = "Enums")]
        public KeyValuePair<String, String>[]  Enums;
        /// <summary>
        /// One pair per entry that depends on globals: Value holds the raw entry expression, and
        /// Key holds the entry's original index while it is shown or -(index+1) while it is hidden.
        /// It is not serialized.
        /// </summary>
        [JsonIgnore]
        public List<KeyValuePair<int, string>> BackupList;
        public assEnumerateParam(assTest parent) { this.Parent = parent; this.Type = NODE_TYPE.NODE_ENUMERATION; }
        /// <summary>
        /// The copy gets a new Enums array and strips a leading '@' or '!' from each key, so
        /// changing the copy's entries never touches the source array.
        /// </summary>
        public assEnumerateParam(assEnumerateParam clone) {
            Parent = clone.Parent;
            Type = clone.Type;
            Name = clone.Name;
            ValueType = clone.ValueType;
            Clothes = clone.Clothes;
            Title = clone.Title;
            Postfix = clone.Postfix;
            IsGlobal = clone.IsGlobal;
            Enums = new KeyValuePair<string, string>[clone.Enums.Length];
            for(int i = 0; i < clone.Enums.Length; i++) {
                char header = clone.Enums[i].Key[0];
                if(header == '@' || header == '!') {
                    Enums[i] = new KeyValuePair<string, string>(clone.Enums[i].Key.Substring(1), clone.Enums[i].Value);
                } else {
                    Enums[i] = new KeyValuePair<string, string>(clone.Enums[i].Key, clone.Enums[i].Value);
                }
            }
        }

        public Object GetVoidValue(int idx) {
            return GetVoidValue(Enums, idx);
        }

        /// <summary>
        /// Re-evaluates each backed-up entry whose expression contains sParamName. A
        /// "$cond?true:false" entry takes a branch through the standard: "!" removes the entry from
        /// Enums, and any other branch restores it if it was hidden and then fills it with the
        /// solved pair. Plain expressions are solved again in place.
        /// </summary>
        public void ReferGlobalParamChanged(string sParamName, assStandard standard)
        {
            // iBlankCount counts the hidden entries met so far and turns original indices into
            // current Enums positions; e.g. with entries 0 to 3 and entry 1 hidden, original entry
            // 3 is at Enums[2].
            int i, idx, iBlankCount = 0;
            for (i = 0; i < BackupList.Count; i++) {
                if (BackupList[i].Value.Contains(sParamName)) {
                    string sBoolExp = BackupList[i].Value;
                    string sListBoolExp, sListTrue, sListFalse;
                    if(SolveBoolExpression(sBoolExp, out sListBoolExp, out sListTrue, out sListFalse)) {
                        String sTarget = standard.SolveGlobalParamBoolExpression(sListBoolExp) ? sListTrue : sListFalse;
                        if(sTarget == "!") {    //Hide
                            if(BackupList[i].Key >= 0) {
                                idx = BackupList[i].Key - iBlankCount;
                                KeyValuePair<string, string>[] enumsArr = new KeyValuePair<string, string>[Enums.Length - 1];
                                for(int j = 0; j < idx; j++) enumsArr[j] = Enums[j];
                                for(int j = idx; j < enumsArr.Length; j++) enumsArr[j] = Enums[j + 1];
                                Enums = enumsArr;
                                // Hidden entries are stored as -(index+1), so index 0 becomes -1
                                // and stays apart from shown indices.
                                BackupList[i] = new KeyValuePair<int, String>(-(BackupList[i].Key + 1), BackupList[i].Value);
                            }
                            iBlankCount += 1;
                        } else {                //Exp
                            string sTargetEnum, sTargetValue;
                            // To reinsert a hidden entry, -Key-1 recovers its original index and
                            // earlier hidden entries move it left; the new slot is filled below.
                            if(BackupList[i].Key < 0) {
                                idx = -BackupList[i].Key - 1 - iBlankCount;
                                KeyValuePair<string, string>[] enumsArr = new KeyValuePair<string, string>[Enums.Length + 1];
                                for(int j = 0; j < idx; j++) enumsArr[j] = Enums[j];
                                for(int j = idx + 1; j < enumsArr.Length; j++) enumsArr[j] = Enums[j-1];
                                Enums = enumsArr;
                                BackupList[i] = new KeyValuePair<int, String>(-BackupList[i].Key - 1, BackupList[i].Value);
                            } else {
                                idx = BackupList[i].Key - iBlankCount;
                            }
                            standard.SolveGlobalParamPair(sTarget, out sTargetEnum, out sTargetValue);
                            Enums[idx] = new KeyValuePair<string, string>(sTargetEnum, sTargetValue);
                        }
                    } else {
                        string sParamEnum, sParamValue;
                        standard.SolveGlobalParamPair(sBoolExp, out sParamEnum, out sParamValue);
                        idx = BackupList[i].Key - iBlankCount;
                        Enums[idx] = new KeyValuePair<String, String>(sParamEnum, sParamValue);
                    }
                } else if(BackupList[i].Key < 0) {
                    iBlankCount += 1;
                }
            }
			// The rebuilt array is then shared with every sibling of the global enumeration that
			// has this param's Name, so all of them show the same list.
			assGlobalBase glob = standard.FindGlobalParam(Name);
			if(glob != null && glob.Type == NODE_TYPE.NODE_ENUMERATION) {
				assGlobalEnum globalEnum = (assGlobalEnum)glob;
                if(globalEnum.siblingList != null) {
                    foreach(assEnumerateParam sibling in globalEnum.siblingList) {
						sibling.Enums = this.Enums;
                    }
                }
			}
        }
        /// <summary>
        /// Parses "$cond?true:false" and returns the condition with its '$', then the true and
        /// false parts; e.g. "$A?x:!" gives "$A", "x" and "!". Without a leading '$', or a '?' and
        /// ':' after position 0, every output is null and it returns false.
        /// </summary>
        public static bool SolveBoolExpression(string sValue, out string sBoolExp, out string sTrue, out string sFalse)
        {
            if (sValue[0] == '$')
            {
                int questionIdx;
                if(0 < (questionIdx = sValue.IndexOf('?'))) {
                    int colonIdx;
                    if(0 < (colonIdx = sValue.IndexOf(':'))) {
                        sBoolExp = sValue.Substring(0, questionIdx);
                        sTrue = sValue.Substring(questionIdx+1, colonIdx - (questionIdx+1));
                        sFalse = sValue.Substring(colonIdx+1);
                        return true;
                    }
                }
            }
            sBoolExp = null;
            sTrue = null;
            sFalse = null;
            return false;
        }
    }
    public class assGlobalEnum : assGlobalBase
    {
		[JsonProperty(PropertyName = "GlobalEnum")]
        public assEnumerateParam GlobalEnum;

        //实际采用
        public bool[] CheckedArray;
        /// <summary>
        /// User-added entries, placed after the checked base entries; it goes back to null when
        /// emptied.
        /// </summary>
        public List<string> OtherList;

        /// <summary>
        /// Enum, the optional EnumSecond and siblingList are the targets UpdateEnum rebuilds; none
        /// of them is serialized.
        /// </summary>
        [JsonIgnore]
        public assEnumerateParam Enum;
        [JsonIgnore]
        public assEnumerateParam EnumSecond;
        [JsonIgnore]
        public List<assEnumerateParam> siblingList; 
        public assGlobalEnum(assStandard parent) { this.Type = NODE_TYPE.NODE_ENUMERATION; this.Parent = parent; EnumSecond = null; }
        /// <summary>
        /// An idx at or past the end is ignored. The lists are rebuilt before dependents are
        /// notified, so those dependents read the new entries.
        /// </summary>
        public void SetEnum(int idx, bool value) { 
            if(idx >= CheckedArray.Length) return; 
            CheckedArray[idx] = value; UpdateEnum();
            if (referedList != null) {
                foreach (assEnumerateParam param in referedList) {
                    param.ReferGlobalParamChanged(Enum.Name, Standard());
                }
            } 
        }
        public void SetOther(int idx, string value) {
            if (OtherList == null) {
                OtherList = new List<string>();
            }
            // An idx equal to Count appends; a smaller idx overwrites that entry.
            if (idx == OtherList.Count) {
                OtherList.Add(value);
            } else {
                OtherList[idx] = value;
            }
            UpdateEnum();
        }
        public void SetOtherUp(int idx) {    //idx意味着与idx-1交换，其在显示区域按钮按下时应当idx>0
            if(OtherList == null || idx < 1) return;
            string sTmp = OtherList[idx];
            OtherList[idx] = OtherList[idx-1];
            OtherList[idx-1] = sTmp;
            UpdateEnum();
        }
        public void SetOtherDown(int idx) {  //idx意味着与idx+1交换，在显示区域按钮按下时应保证idx<OtherList.Count-1;
            if(OtherList == null || idx >= OtherList.Count-1) return;
            string sTmp = OtherList[idx];
            OtherList[idx] = OtherList[idx+1];
            OtherList[idx+1] = sTmp;
            UpdateEnum();
        }
        /// <summary>
        /// Removing the last entry resets OtherList to null, the same state as never having had any
        /// others.
        /// </summary>
        public void DelOther(int idx) {
            if(OtherList == null || idx >= OtherList.Count) return;
            OtherList.RemoveAt(idx);
            if (OtherList.Count == 0) {
                OtherList = null;
            }
            UpdateEnum();
        }
        /// <summary>
        /// Counts the checked base entries plus the others, then fills new arrays for Enum and
        /// EnumSecond: the checked GlobalEnum entries in order with '@' or '!' stripped, then each
        /// other text as the value, with " " plus Postfix on the key when Postfix is not empty.
        /// E.g. checks {true,false,true}, others ["7"] and Postfix "mm" give three entries, the
        /// last ("7 mm","7").
        /// </summary>
        public void UpdateEnum() {
            int enumCnt = 0;
            for(int i = 0; i < CheckedArray.Length; i++) if(CheckedArray[i]) enumCnt++;
            if (OtherList != null) enumCnt += OtherList.Count;
            // New arrays are created, so anyone still holding the old array keeps the old entries
            // until it is reassigned below.
            Enum.Enums = null;  Enum.Enums = new KeyValuePair<string, string>[enumCnt];
            if (EnumSecond != null) {
                EnumSecond.Enums = null;  EnumSecond.Enums = new KeyValuePair<string, string>[enumCnt];
            }
            enumCnt = 0;
            for(int i = 0; i < CheckedArray.Length; i++) {
                if (CheckedArray[i]) {
                    char header = GlobalEnum.Enums[i].Key[0];
                    Enum.Enums[enumCnt] = new KeyValuePair<string,string>(('@' == header || '!' == header) ? GlobalEnum.Enums[i].Key.Substring(1) : GlobalEnum.Enums[i].Key, GlobalEnum.Enums[i].Value);
                    if (EnumSecond != null) {
                        EnumSecond.Enums[enumCnt] = new KeyValuePair<string, string>(('@' == header || '!' == header) ? GlobalEnum.Enums[i].Key.Substring(1) : GlobalEnum.Enums[i].Key, GlobalEnum.Enums[i].Value);
                    }
                    enumCnt++;
                }
            }
            if(OtherList != null) {
                foreach(string otherText in OtherList) {
                    if(GlobalEnum.Postfix.Length > 0) {
                        Enum.Enums[enumCnt++] = new KeyValuePair<string, string>(otherText + " " + GlobalEnum.Postfix, otherText);
                        if (EnumSecond != null) {
                            EnumSecond.Enums[enumCnt - 1] = new KeyValuePair<string, string>(otherText + " " + GlobalEnum.Postfix, otherText);
                        }
                    } else {
                        Enum.Enums[enumCnt++] = new KeyValuePair<string, string>(otherText, otherText);
                        if (EnumSecond != null) {
                            EnumSecond.Enums[enumCnt - 1] = new KeyValuePair<string, string>(otherText, otherText);
                        }
                    }
                } 
            }
            // Siblings receive Enum's array itself, not a copy, so later changes to its elements
            // appear in all of them.
            if (siblingList != null) {
                foreach (assEnumerateParam sibling in siblingList) {
                    sibling.Enums = this.Enum.Enums;
                }
            }
        }

        public override string SolveStrValue() {
            // The string is the number of current entries, not their texts.
            return Enum.Enums.Length.ToString();
        }
    }
}
