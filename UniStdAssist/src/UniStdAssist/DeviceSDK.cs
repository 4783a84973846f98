/*
 * Wraps device SDK libraries for several device families and keeps them in one shared list.
 * DeviceSDKManager.RegisterSDK picks an assDeviceSDK subclass from substrings of the device name,
 * or reuses the entry already held for that name, and its InitSDK asks each entry to start
 * connecting. SECG subclasses route the connect callback through ConnectSECGCB, which reads
 * identity strings and the license key and derives a feature bitmask before reporting the
 * connection; license queries test bits of that mask. CMRR subclasses connect through looked-up
 * function pointers and keep the connection by device generation. InvokeSDKRoutine runs one SDK
 * call for a test and resumes the test from a timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace UniStdAssist
{
    #region New code for IEC2-27

    /// <summary>
    /// Carries one SDK call for a test. Invoke performs it and sets the completed flag. The timer
    /// from StartTimer resumes the test through ContinueExec only on a tick that sees the flag set,
    /// and it stops itself on that tick.
    /// </summary>
    public class InvokeSDKRoutine
    {
        assDeviceSDK SDK;
        String Routine;
        assTest Test;

        /// <summary>
        /// Argument types and their string values, passed unchanged to InvokeMethod along with
        /// paramArray and RType.
        /// </summary>
        KeyValuePair<API_PARAM_TYPE, string>[] Arguments;
        KeyValuePair<int, Object>[] paramArray;
        API_PARAM_TYPE RType;
        /// <summary>
        /// When true, a non-null result of the call is appended to the test's return values.
        /// </summary>
        Boolean ReturnValue;

        /// <summary>
        /// Written by Invoke and read by the timer tick; the test is resumed only after this turns
        /// true.
        /// </summary>
        Boolean completed = false;
        System.Windows.Forms.Timer _completedTimer = null;

        public InvokeSDKRoutine
             (assDeviceSDK sdk,
              string routine,
              assTest pTest,
              KeyValuePair<API_PARAM_TYPE, string>[] pArguments,
              KeyValuePair<int, Object>[] pParamArray,
              API_PARAM_TYPE pRType = API_PARAM_TYPE.PARAM_VOID,
              Boolean pReturnValue = false)
        {
            SDK = sdk;
            Routine = routine;
            Test = pTest;
            Arguments = pArguments;
            paramArray = pParamArray;
            RType = pRType;
            ReturnValue = pReturnValue;
        }

        /// <summary>
        /// Calls the SDK routine synchronously. The flag is set even when the result is null or
        /// ReturnValue is false, so the timer still resumes the test in those cases.
        /// </summary>
        public void Invoke()
        {
             String value = SDK.InvokeMethod(Routine, Test, Arguments, paramArray, RType);
             completed = true;
             if (ReturnValue && value != null)
             {
                 Test.AppendReturnValue(value);
             }
        }

        /// <summary>
        /// Checks the completion flag once a second on the UI thread of the caller, so the
        /// test resumes up to a second after Invoke returns. If Invoke never returns, the timer
        /// keeps ticking.
        /// </summary>
        public void StartTimer()
        {
            this._completedTimer = new System.Windows.Forms.Timer();
            _completedTimer.Tick += new EventHandler(TimerCallbackCompleted);
            _completedTimer.Interval = 1000;
            _completedTimer.Start();
        }

        private void TimerCallbackCompleted(object sender, EventArgs args)
        {
            if (completed == true)
            {
                _completedTimer.Stop();
                _completedTimer = null;
                // The timer is stopped before ContinueExec runs, so each StartTimer resumes the
                // test at most once.
                Test.ContinueExec();
            }
        }

    }

    #endregion New code for IEC2-27

    /// <summary>
    /// Base for single-channel ECG SDKs. It holds the identity strings read at connect time and the
    /// license bitmask derived from them, and answers license queries from that mask. Subclasses
    /// register ConnectSECGCB with the library and may override how the license key is read and
    /// solved.
    /// </summary>
    public class SDK_SECG : assDeviceSDK
    {
        public string s_HWInfo { get; protected set; }
        public string s_FWVer { get; protected set; } 
        public string s_HWVer { get; protected set; }
        /// <summary>
        /// Raw license key copied from memory returned by the library; its length comes from the
        /// licence class for the device family.
        /// </summary>
        protected byte[] s_LicenseKey;
        /// <summary>
        /// Bitmask of licensed features; _unconnect resets it to the Nothing value.
        /// </summary>
        protected UInt32 s_LicenseFeatures;

        public SDK_SECG(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        /// <summary>
        /// Connect callback. On disconnect it clears the cached state and reports false. On connect
        /// it reads GetHWInfo, GetFWVersion and GetHWVersion in that order, each as an ANSI string
        /// from a returned pointer, and then solves the license. A null pointer or a failed license
        /// step clears the state and returns without calling ConnectCB, so a partly read device is
        /// never reported as connected.
        /// </summary>
        protected void ConnectSECGCB(bool connected)
        {
            if (connected == false)
            {
                _unconnect();
                ConnectCB(connected);
                return;
            }
            IntPtr pResult;
            if (IntPtr.Zero != (pResult = Invoke_pv("GetHWInfo")))
                s_HWInfo = Marshal.PtrToStringAnsi(pResult);
            else
            {
                _unconnect();
                return;
            }
            if (IntPtr.Zero != (pResult = Invoke_pv("GetFWVersion")))
                s_FWVer = Marshal.PtrToStringAnsi(pResult);
            else
            {
                _unconnect();
                return;
            }
            if (IntPtr.Zero != (pResult = Invoke_pv("GetHWVersion")))
                s_HWVer = Marshal.PtrToStringAnsi(pResult);
            else
            {
                _unconnect();
                return;
            }
            // The license is solved from the hardware info and version read just above, so this
            // step must come after both reads.
            if (!solveLicenseFeature(s_HWInfo, s_HWVer))
            {
                _unconnect();
                return;
            }

            ConnectCB(connected);
        }

        /// <summary>
        /// Copies LICENSE_KEY_LEN bytes from the pointer returned by GetLicenseKey into a new
        /// array. It then derives the feature mask from the cached hardware info, the hardware
        /// version and that key. Returns false only when the library returns a null pointer.
        /// </summary>
        protected virtual bool solveLicenseFeature(String sHWInfo, String sHWVer)
        {
            IntPtr p;
            if (IntPtr.Zero != (p = Invoke_pv("GetLicenseKey")))
            {
                s_LicenseKey = new byte[SingleChannelECG.AssistantLicenceSECG.LICENSE_KEY_LEN];
                System.Runtime.InteropServices.Marshal.Copy(p, s_LicenseKey, 0, SingleChannelECG.AssistantLicenceSECG.LICENSE_KEY_LEN);
            }
            else
                return false;

            s_LicenseFeatures = SingleChannelECG.AssistantLicenceSECG.SolveFeatures(s_HWInfo, s_HWVer, s_LicenseKey);
            return true;
        }

        /// <summary>
        /// Clears every value read during connect, so no identity or license data is kept after a
        /// disconnect or a failed read.
        /// </summary>
        private void _unconnect()
        {
            s_HWInfo = null;
            s_FWVer = null;
            s_HWVer = null;
            s_LicenseKey = null;
            s_LicenseFeatures = (UInt32)SingleChannelECG.AssistantLicenseBase.LicenseFeature.Nothing;
        }

        #region Override public assDeviceSDK method

        /// <summary>
        /// Matches the standard name by substring and tests the matching feature bit. For example,
        /// a name containing "2-27" with only the Do225 bit set returns false. The tests run in
        /// order, so a name containing both "2-25" and "2-27" is decided by the 2-25 bit alone.
        /// Names matching none of the three substrings return true.
        /// </summary>
        public override bool CheckoutLicense(string standard)
        {
            if (standard.Contains("2-25"))
                return (s_LicenseFeatures & (uint)SingleChannelECG.AssistantLicenseBase.LicenseFeature.Do225) != 0;
            if (standard.Contains("2-27"))
                return (s_LicenseFeatures & (uint)SingleChannelECG.AssistantLicenseBase.LicenseFeature.Do227) != 0;
            if (standard.Contains("2-47"))
                return (s_LicenseFeatures & (uint)SingleChannelECG.AssistantLicenseBase.LicenseFeature.Do247) != 0;
            return true;
        }

        public override string GetHardwareID()
        {
            return SingleChannelECG.AssistantLicenseBase.GetHardwareID(s_HWInfo, s_HWVer);
        }

        public override bool HasLicense(assStandard standard)
        {
            return CheckoutLicense(standard.Name);
        }

        public override List<string> GetLicenseFeatures()
        {
            return SingleChannelECG.AssistantLicenseBase.GetLicenseFeatures(s_LicenseFeatures);
        }

        /// <summary>
        /// Returns a fixed text when not connected; otherwise it asks the library for GetHWInfo
        /// again rather than using the cached s_HWInfo.
        /// </summary>
        public override String DeviceInfo()
        {
            if (!IsConnected)
                return "Unconnected";

            return Invoke_s("GetHWInfo");
        }

        #endregion
    }

    /// <summary>
    /// SDK for the SECG4 family. It registers the connect callback and then initialises the
    /// library, and it uses the SECG4 licence class for the key length, solving and activation.
    /// </summary>
    public class SDK_SECG4 : SDK_SECG
    {
        /// <summary>
        /// Holding the delegate in a field keeps it reachable, so it is not garbage-collected while
        /// the library still holds the function pointer made from it.
        /// </summary>
        private ConnectCBDelegate fpConnect;

        public SDK_SECG4(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        public override void InitSDK()
        {
            // The callback is registered before InitSECG, so a connect event raised during
            // initialisation already reaches ConnectSECGCB.
            fpConnect = new ConnectCBDelegate(this.ConnectSECGCB);
            Invoke_vpv("RegistConnectCB", Marshal.GetFunctionPointerForDelegate(fpConnect));
            Invoke_b("InitSECG");
        }

        protected override bool solveLicenseFeature(String sHWInfo, String sHWVer)
        {
            IntPtr p;
            if (IntPtr.Zero != (p = Invoke_pv("GetLicenseKey")))
            {
                s_LicenseKey = new byte[SingleChannelECG.AssistantLicenceSECG4.LICENSE_KEY_LEN];
                System.Runtime.InteropServices.Marshal.Copy(p, s_LicenseKey, 0, SingleChannelECG.AssistantLicenceSECG4.LICENSE_KEY_LEN);
            }
            else
                return false;

            s_LicenseFeatures = SingleChannelECG.AssistantLicenceSECG4.SolveFeatures(s_HWInfo, s_HWVer, s_LicenseKey);
            return true;
        }

        /// <summary>
        /// Checks the activation key against the cached hardware info and version. The licence call
        /// can update s_LicenseFeatures through ref and fills bOutKey, which is written to the
        /// device only on success. On failure nothing is written and false is returned.
        /// </summary>
        public override bool ActiveLicense(string sActiveKey)
        {
            byte[] bOutKey = new byte[SingleChannelECG.AssistantLicenceSECG4.LICENSE_KEY_LEN];

            bool bSucceed = 
                SingleChannelECG.AssistantLicenceSECG4.ActiveLicence(s_HWInfo, s_HWVer, sActiveKey, ref s_LicenseFeatures, ref bOutKey);

            if (bSucceed)
            {
                Invoke_vppcii("WriteLicenseKey", ref bOutKey, SingleChannelECG.AssistantLicenceSECG4.LICENSE_KEY_LEN, 0);
            }
            return bSucceed;
        }
    }

    /// <summary>
    /// SDK for the SECG5 family. It connects through one AutoConnectSECG call that takes the
    /// callback, keeps the base license solving, and activates with the SECG licence class.
    /// </summary>
    public class SDK_SECG5 : SDK_SECG
    {
        private ConnectCBDelegate fpConnect;

        public SDK_SECG5(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        public override void InitSDK()
        {
            fpConnect = new ConnectCBDelegate(this.ConnectSECGCB);
            // The callback pointer is passed along with two numeric arguments; fpConnect holds the
            // delegate for as long as the library may call back.
            Invoke_bpvuu("AutoConnectSECG", Marshal.GetFunctionPointerForDelegate(fpConnect), 5000, 0);
        }

        public override bool ActiveLicense(string sActiveKey)
        {
            byte[] bOutKey = new byte[SingleChannelECG.AssistantLicenceSECG.LICENSE_KEY_LEN];

            bool bSucceed =
                SingleChannelECG.AssistantLicenceSECG.ActiveLicence(s_HWInfo, s_HWVer, sActiveKey, ref s_LicenseFeatures, ref bOutKey);

            if (bSucceed)
            {
                Invoke_vppcii("WriteLicenseKey", ref bOutKey, SingleChannelECG.AssistantLicenceSECG.LICENSE_KEY_LEN, 0);
            }
            return bSucceed;
        }
    }

    /// <summary>
    /// BPA SDK: the library reports connection changes straight to ConnectCB, with no identity or
    /// license reads in between.
    /// </summary>
    public class SDK_BPA : assDeviceSDK
    {
        private ConnectCBDelegate fpConnect;

        public SDK_BPA(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        public override void InitSDK()
        {
            UseThread = true;
            fpConnect = new ConnectCBDelegate(this.ConnectCB);
            Invoke_bpv("BPAInit", Marshal.GetFunctionPointerForDelegate(fpConnect));
        }
    }

    /// <summary>
    /// CMRR devices call connect and device information through delegates built from function
    /// pointers looked up in the loaded library. The subclasses decide from the generation field
    /// whether to keep the connection.
    /// </summary>
    public class SDK_CMRR : assDeviceSDK
    {
        /// <summary>
        /// Sequential layout lets the call fill the fields in declaration order; with the default
        /// CharSet, these char fields marshal as single bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MODEL_INFORMATION
        {
            public char ProductName1;
            public char ProductName2;
            public char GenerationNumber;
            public char ModelNumber;
            public int SerialNumber;
            public int Year;
        }

        /// <summary>
        /// Cdecl calling convention, with the bool result marshalled as one byte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_Connect( int portNum, uint milliSec);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_GetDeviceInformation(ref MODEL_INFORMATION pStruct);

        public SDK_CMRR(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        /// <summary>
        /// Loads the library through _initDLL, looks up CMRRConnect and calls it. A missing
        /// library, a missing export or any exception gives false.
        /// </summary>
        protected bool Connect()
        {
            if (!_initDLL())
                return false;

            IntPtr pFuncConnect = NativeMethods.GetProcAddress(_sDll, "CMRRConnect");
            if (IntPtr.Zero == pFuncConnect)
                return false;

            delg_Connect fncConnect = (delg_Connect)
                Marshal.GetDelegateForFunctionPointer(pFuncConnect, typeof(delg_Connect));

            try
            {
                return fncConnect(-1, 1500);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The return value says whether the information could be read, and bIs3 carries the
        /// answer. bIs3 is false whenever the return is false, so callers check both, as the
        /// subclasses do.
        /// </summary>
        protected bool Is3(out bool bIs3)
        {
            bIs3 = false;

            IntPtr pFuncInfo = NativeMethods.GetProcAddress(_sDll, "CMRRGetDeviceInformation");
            if (IntPtr.Zero == pFuncInfo)
                return false;

            delg_GetDeviceInformation fncGetInfo = (delg_GetDeviceInformation)
                Marshal.GetDelegateForFunctionPointer(pFuncInfo, typeof(delg_GetDeviceInformation));

            try
            {
                MODEL_INFORMATION info = new MODEL_INFORMATION();
                if (!fncGetInfo(ref info))
                    return false;
                bIs3 = (info.GenerationNumber == 30);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override String DeviceInfo()
        {
            if (!IsConnected)
                return "Unconnected";

            return Invoke_s("CMRRGetSerialNumber");
        }
    }

    /// <summary>
    /// Keeps the connection only for generation-3 devices. If Connect succeeds but the information
    /// call fails or shows another generation, CMRRFree releases it; if Connect fails, nothing is
    /// freed.
    /// </summary>
    public class SDK_CMRR3 : SDK_CMRR
    {
        public SDK_CMRR3(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        public override void InitSDK()
        {
            if (Connect())
            {
                bool bIs3;
                if (Is3(out bIs3) && bIs3)
                    ConnectCB(true);
                else
                    Invoke_v("CMRRFree");
            }
        }

    }

    public class SDK_CMRR3P : SDK_CMRR
    {
        public SDK_CMRR3P(string name, string sdkDllPath)
            : base(name, sdkDllPath)
        {
        }

        /// <summary>
        /// The opposite check from SDK_CMRR3: it connects only when the device is not generation 3.
        /// Otherwise the connection is freed.
        /// </summary>
        public override void InitSDK()
        {
            bool bIs3;
            bool bCon = Connect();
            // Is3 runs only after a successful Connect because of short-circuit evaluation. A
            // failed Is3 also leads to CMRRFree, since the else branch checks only bCon.
            if (bCon && Is3(out bIs3) && !bIs3)
                ConnectCB(true);
            else if (bCon)
                Invoke_v("CMRRFree");
        }

    }

    /// <summary>
    /// Process-wide list of registered SDKs, reached through Get; it also relays connection changes
    /// to subscribers of OnConnectChanged.
    /// </summary>
    public class DeviceSDKManager : List<assDeviceSDK>
    {
        private static DeviceSDKManager s_singleton;
        /// <summary>
        /// Creates the single instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static DeviceSDKManager Get()
        {
            if (s_singleton == null)
                s_singleton = new DeviceSDKManager();
            return s_singleton;
        }

        public event DeviceConnectChangedDelegate OnConnectChanged;

        /// <summary>
        /// Returns the first entry with exactly this name. A null dllPath matches any DLL;
        /// otherwise the DLL path must match too. Returns null when nothing matches.
        /// </summary>
        public assDeviceSDK FindDeviceSDK(String name, String dllPath = null)
        {
            foreach (assDeviceSDK sdk in this)
            {
                if ((sdk.Name == name))
                {
                    if ((dllPath == null) || (dllPath == sdk.DllFile))
                        return sdk;
                }
            }
            return null;
        }

        public assDeviceSDK RegisterSDK(String name, String dllPath)
        {
            // The lookup is by name only, so registering a known name again points the existing
            // entry at the new DLL through UpdateDll instead of adding a duplicate.
            assDeviceSDK sdk = FindDeviceSDK(name);
            if (sdk == null)
            {
                // SECG4 is tested before SECG5, and a CMRR name containing '+' selects SDK_CMRR3P.
                // Any other name gets the base class here.
                if (name.Contains("SECG4"))
                    sdk = new SDK_SECG4(name, dllPath);
                else if (name.Contains("SECG5"))
                    sdk = new SDK_SECG5(name, dllPath);
                else if (name.Contains("CMRR"))
                {
                    if (name.Contains('+'))
                        sdk = new SDK_CMRR3P(name, dllPath);
                    else
                        sdk = new SDK_CMRR3(name, dllPath);
                }
                else if (name.Contains("BPA"))
                    sdk = new SDK_BPA(name, dllPath);
                else
                    sdk = new assDeviceSDK(name, dllPath);
                // Only newly created entries are added; InitSDK later initialises them in list
                // order.
                Add(sdk);
            }
            else sdk.UpdateDll(dllPath);
            return sdk;
        }

        /// <summary>
        /// Calls InitSDK on each entry in registration order; each subclass starts its own
        /// connection from there.
        /// </summary>
        public void InitSDK()
        {
            foreach (assDeviceSDK d in this)
                d.InitSDK();
        }

        /// <summary>
        /// Raising with no subscribers does nothing.
        /// </summary>
        public void TriggerConnectChanged(assDeviceSDK sdk)
        {
            if (this.OnConnectChanged != null)
                this.OnConnectChanged(sdk);
        }
    }

    /// <summary>
    /// Maps standard and SDK names to the product and feature strings used for licensing; each
    /// method returns an empty string when nothing matches.
    /// </summary>
    public class LicenseManager
    {
        const String _TRF_2_25 = "trf-2-25";
        const String _TRF_2_26 = "trf-2-26";
        const String _TRF_2_27 = "trf-2-27";
        const String _TRF_2_47 = "trf-2-47";

        /// <summary>
        /// After requiring "IEC", the method checks "25", "27", "47" and "26" in that order, and
        /// the first found wins. For example, "IEC 60601-2-27" contains no "25" but does contain
        /// "27", so it gives "trf-2-27".
        /// </summary>
        public static String StdNameToTRFProd(String sFeature)
        {
            if (sFeature.Contains("IEC"))
            {
                if (sFeature.Contains("25"))
                    return _TRF_2_25;
                else if (sFeature.Contains("27"))
                    return _TRF_2_27;
                else if (sFeature.Contains("47"))
                    return _TRF_2_47;
                else if (sFeature.Contains("26"))
                    return _TRF_2_26;
            }
            return "";
        }

        /// <summary>
        /// Only exact, case-sensitive matches count. "SECG4" maps to "SECG", and any other name,
        /// including a CMRR name, gives an empty string.
        /// </summary>
        public static String SDKNameToProd(String SDKName)
        {
            if (SDKName == "SECG4")
                return "SECG";
            if (SDKName == "SECG5")
                return "SECG5.0";
            if (SDKName == "BPA")
                return "BPA700";

            return "";
        }

        /// <summary>
        /// Uses the same matching order as StdNameToTRFProd but returns the "IEC-2-" feature name
        /// instead of the TRF product.
        /// </summary>
        public static String StdNameToFeature(String sStandard)
        {
            if (sStandard.Contains("IEC"))
            {
                if (sStandard.Contains("25"))
                    return "IEC-2-25";
                else if (sStandard.Contains("27"))
                    return "IEC-2-27";
                else if (sStandard.Contains("47"))
                    return "IEC-2-47";
                else if (sStandard.Contains("26"))
                    return "IEC-2-26";
            }
            return "";
        }
    }
}
