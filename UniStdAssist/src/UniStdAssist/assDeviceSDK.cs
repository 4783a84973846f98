/*
 * Wraps a native device SDK library. The vendor DLL is copied into a private folder, loaded on
 * first use, and its exports are called through delegates built from function pointers. The typed
 * Invoke_ methods call fixed signatures with caller-supplied values. InvokeMethod instead builds a
 * signature key from the return and argument types, picks the matching _invoke_ handler from a
 * table, evaluates each argument expression through the assTest object, and returns the native
 * result as text. Each Invoke method and InvokeMethod call _initDLL first. ConnectCB updates
 * IsConnected and notifies DeviceSDKManager on each change, while the virtual license and info
 * members supply defaults for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

//=========================================
// 디바이스 SDK
//=========================================
namespace UniStdAssist
{
    /// <summary>
    /// Subclasses override the virtual license and info members and report connection changes
    /// through ConnectCB. The native call machinery below is shared by all of them.
    /// </summary>
    public class assDeviceSDK
    {
        public string Name;
        /// <summary>
        /// Full path of the private DLL copy: the file name of the constructor's source path,
        /// placed in the DLL subfolder of RscManager's resource path. It stays null when that
        /// folder can't be created, because the constructor returns before assigning it.
        /// </summary>
        public string DllFile;
        /// <summary>
        /// ConnectCB flips this flag and raises the change notification; DeviceInfo reports it as
        /// text.
        /// </summary>
        public bool IsConnected = false;   // 테스트가능한 상태인지 나타냄
        public bool UseThread;   
        /// <summary>
        /// Maps a signature key such as "iid" to the handler that marshals that shape. It is null
        /// until _initDLL first loads the library, and it is filled once after that.
        /// </summary>
        Dictionary<string, API_GENERIC> InvokeDelgDict = null;
        //------------------------------
        // 장착된 Standard
        //------------------------------ 
        public List<assStandard> GetStandards() // 장착된 Standard가 있으면 찾아서 설치시킨다.
        {
            // A new list is built on each call, so callers may change it freely. It is empty, not
            // null, when no registered standard points at this SDK.
            List<assStandard> standards = new List<assStandard>();
            foreach (assStandard std in AssistantManager.Get())
            {
                // Compares each standard's SDK with this instance by reference, so two wrappers
                // around the same DLL file still count as separate SDKs.
                if (std.SDK == this)
                {
                    standards.Add(std);
                }
            }
            return standards;
        }


        //------------------------------
        // Interface
        //------------------------------
        private delegate string API_GENERIC(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray);

        /// <summary>
        /// Module handle from LoadLibrary. IntPtr.Zero means not loaded yet, which is how _initDLL
        /// knows whether to load.
        /// </summary>
        protected IntPtr _sDll = IntPtr.Zero; // hole the loaded DLL address of the acquisition device.
        /// <summary>
        /// Example: sdkDllPath "vendor/dev.dll" gives DllFile = &lt;RscPath&gt;/DLL/dev.dll, and
        /// UpdateDll then copies the vendor file there if needed. The library itself is not loaded
        /// here; that waits for the first Invoke call.
        /// </summary>
        public assDeviceSDK(string name, string sdkDllPath)
        {
            // 확장성을 위해 실행폴더 --> DLL폴더로 체인지 
            Name = name;
            string DllFolder = Path.Combine(RscManager.Get().RscPath, "DLL");
            // Creates the folder on demand. If creation throws, the constructor returns at once
            // with DllFile still null and no copy attempted.
            if (!Directory.Exists(DllFolder))
            {
                try { Directory.CreateDirectory(DllFolder); }
                catch
                {
                    return;
                }
            }
            // Only the source's file name is kept, so two SDKs whose source DLLs share a file name
            // map to the same private copy.
            DllFile = Path.Combine(DllFolder, Path.GetFileName(sdkDllPath));
            // Runs before anything loads the copy. While LoadLibrary has the file mapped,
            // overwriting it fails, and UpdateDll swallows that failure, so a later update would
            // silently keep the old file.
            UpdateDll(sdkDllPath); // 프로그램 실행시 초기화시 Update해준다
        }
        /// <summary>
        /// Refreshes the private copy in the resource DLL folder from sdkDllPath. A null or empty
        /// path does nothing. If no copy exists, the source is copied. If a copy exists, the sizes
        /// are compared first; equal sizes are treated as identical and the timestamps are never
        /// checked. When the sizes differ, a copy newer than the source is kept. Copy failures are
        /// swallowed, so the old file, or no file, stays in place. A path to a missing file also
        /// does nothing, so the copy already there is kept.
        /// </summary>
        public void UpdateDll(string sdkDllPath)
        {
            if (sdkDllPath == null || sdkDllPath.Length <= 0 || !File.Exists(sdkDllPath)) return;
            // 파일이 없다면 복사!
            if (File.Exists(DllFile))
            {
                // 사이즈가 다르면 복사!
                long diskSize = new FileInfo(DllFile).Length;
                long curSize = new FileInfo(sdkDllPath).Length;
                if (diskSize == curSize) return;

                // 시간비교
                DateTime diskTime = new FileInfo(DllFile).LastWriteTime;
                DateTime curTime = new FileInfo(sdkDllPath).LastWriteTime;
                // Equal timestamps fall through to the copy. When the sizes differ, only a
                // strictly newer private copy survives.
                if (diskTime > curTime) return;
            }
            // The true flag overwrites an existing copy. An exception here, such as a locked or
            // missing target folder, leaves DllFile as it was.
            try { File.Copy(sdkDllPath, DllFile, true); }
            catch { }
        }
        /// <summary>
        /// Has the same signature as ConnectCB, so ConnectCB can be wrapped in it.
        /// </summary>
        protected delegate void ConnectCBDelegate(bool connected);
        protected void ConnectCB(bool connected) // 연결 완료하면 이 함수 호출해 줄 것... 
        {
            // Only transitions notify the manager. Calling ConnectCB(true) twice from a
            // disconnected state sets the flag and raises TriggerConnectChanged once; the second
            // call does nothing.
            if (IsConnected != connected)
            {
                IsConnected = connected;
                // The flag is set before the manager is told, so handlers that read IsConnected
                // see the new state.
                DeviceSDKManager.Get().TriggerConnectChanged(this);
            }
        }
        /// <summary>
        /// The base does nothing here, since the library itself loads lazily in _initDLL.
        /// </summary>
        public virtual void InitSDK()
        {
            return;
        }
        public virtual string DeviceInfo()  // 추가로 정보 주고 싶으면 override 하세요
        {
            if (IsConnected) return "Connected";
            else return "Unconnected";
        }
        /// <summary>
        /// The base version grants every standard name; a subclass overrides it to restrict.
        /// </summary>
        public virtual bool CheckoutLicense(string standard) // 라이센스를 체크하여 True/False
        {
            return true;
        }
        /// <summary>
        /// The base reports no hardware ID as an empty string, and ActiveLicense below refuses
        /// every key, so activation only works in a subclass that overrides both.
        /// </summary>
        public virtual string GetHardwareID() // 시스템 hardware 정보를 읽어서 return 
        {
            return "";
        }
        public virtual bool ActiveLicense(string sActiveKey) // License 키 입력이 성공했는지...
        {
            return false;
        }
        /// <summary>
        /// Any assStandard counts as licensed unless a subclass overrides this.
        /// </summary>
        public virtual bool HasLicense(assStandard standard)
        {
            return true;
        }
        /// <summary>
        /// Returns null, not an empty list, so callers check for null before iterating.
        /// </summary>
        public virtual List<string> GetLicenseFeatures()
        {
            return null;
        }
        //-------------------------------------------------------------------------
        //-----------------------------------------------------------------------
#region 일반적인 실행권한 코딩 경우의 수 (from U2s_deviceSDK.cs)
        /// 가장 일반적인 페턴 분류
        private static string[] sFormatStrArray = new string[] {
                                                       "v"  //v = void
                                                     ,"i"  //i = int
                                                     ,"u"  //u = unsigned int
                                                     ,"s"  //s = string
                                                     ,"c"  //c = char
                                                     ,"f"  //f = float
                                                     ,"d"  //d = double
                                                     ,"b"  //b = boolean
                                                     ,"pc" //pc = char*
                                                     ,"pw" //pw = wchar_t*
                                                     ,"pv"
                                                                                                    };
        /// <summary>
        /// Handlers here share one contract. Each looks up the export by name, wraps it in the
        /// delegate for its shape, evaluates the argument expressions through test, calls the
        /// export, and returns the result as text, or the exception text if the try throws. A
        /// missing export yields IntPtr.Zero. GetDelegateForFunctionPointer then throws
        /// ArgumentNullException outside the try, and InvokeMethod's catch turns that into a null
        /// result.
        /// </summary>
        private string _invoke_v(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            // Void calls report the literal text "null" on success. That differs from the real
            // null InvokeMethod returns for an unknown signature or a load failure.
            delg_v proc = (delg_v)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_v)); try { proc(); } catch (Exception ex) { return ex.ToString(); } return "null";
        }
        private string _invoke_vpv(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_vpv proc = (delg_vpv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_vpv));
            // The PARAM_PV entry in Arguments only supplies the "pv" letters of the key. Its
            // expression is ignored and the export receives IntPtr.Zero.
            IntPtr pvParam = IntPtr.Zero;
            try { proc(pvParam); } catch (Exception ex) { return ex.ToString(); } return "null";
        }
        private string _invoke_vi(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_vi proc = (delg_vi)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_vi));
            // Argument expressions are evaluated inside the try. A missing Arguments entry
            // (IndexOutOfRangeException) or a failing expression comes back as exception text
            // instead of propagating.
            int n1 = 0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); proc(n1); } catch (Exception ex) { return ex.ToString(); } return "null";
        }
        private string _invoke_viii(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_viii proc = (delg_viii)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_viii));
            // Arguments are evaluated in order 0, 1, 2. If any one fails, the native function is
            // not called at all.
            int n1 = 0; int n2 = 0; int n3 = 0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); n2 = test.SolveIntExp(Arguments[1].Value, paramArray); n3 = test.SolveIntExp(Arguments[2].Value, paramArray); proc(n1, n2, n3); } catch (Exception ex) { return ex.ToString(); } return "null";
        }
        //----------------------------------------------------------
        private string _invoke_b(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            // Boolean results come back as "True" or "False", the spellings bool.ToString()
            // produces.
            delg_b proc = (delg_b)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_b)); try { bool res = proc(); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bpv(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bpv proc = (delg_bpv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bpv));
            IntPtr pvParam = IntPtr.Zero;
            try { bool res = proc(pvParam); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bu proc = (delg_bu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bu));
            // The int from SolveIntExp is cast to uint. In an unchecked context -1 becomes
            // 4294967295 rather than throwing.
            uint u1 = new uint(); try { u1 = (uint)test.SolveIntExp(Arguments[0].Value, paramArray); bool res = proc(u1); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_buu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_buu proc = (delg_buu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_buu));
            uint u1 = new uint(); uint u2 = new uint(); try { u1 = (uint)test.SolveIntExp(Arguments[0].Value, paramArray); u2 = (uint)test.SolveIntExp(Arguments[1].Value, paramArray); bool res = proc(u1, u2); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bdu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bdu proc = (delg_bdu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bdu));
            // Mixed signatures use the solver that fits each slot: index 0 is read as a double,
            // and index 1 as an integer that is then cast to uint.
            double d1 = 0.0; uint u2 = new uint(); try { d1 = test.SolveDoubleExp(Arguments[0].Value, paramArray); u2 = (uint)test.SolveIntExp(Arguments[1].Value, paramArray); bool res = proc(d1, u2); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bbbdu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bbbdu proc = (delg_bbbdu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bbbdu));
            bool b1 = false; bool b2 = false; double d3 = 0.0; uint u4 = new uint(); try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); b2 = test.SolveBoolExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); u4 = (uint)test.SolveIntExp(Arguments[3].Value, paramArray); bool res = proc(b1, b2, d3, u4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bbddi(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bbddi proc = (delg_bbddi)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bbddi));
            // The key "bbddi" is the return letter b followed by the argument letters b, d, d, i.
            // So this is a bool function taking bool, double, double, int.
            bool b1 = false; double d2 = 0.0; double d3 = 0.0; int n4 = 0; try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); n4 = test.SolveIntExp(Arguments[3].Value, paramArray); bool res = proc(b1, d2, d3, n4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bduuuupv(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bduuuupv proc = (delg_bduuuupv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bduuuupv));
            // Five expressions, indexes 0 to 4, are evaluated. The sixth Arguments entry only
            // contributes the "pv" in the key, and IntPtr.Zero is passed in its place.
            double d1 = 0.0; uint u2 = new uint(); uint u3 = new uint(); uint u4 = new uint(); uint u5 = new uint(); IntPtr pv6 = IntPtr.Zero; try { d1 = test.SolveDoubleExp(Arguments[0].Value, paramArray); u2 = (uint)test.SolveIntExp(Arguments[1].Value, paramArray); u3 = (uint)test.SolveIntExp(Arguments[2].Value, paramArray); u4 = (uint)test.SolveIntExp(Arguments[3].Value, paramArray); u5 = (uint)test.SolveIntExp(Arguments[4].Value, paramArray); bool res = proc(d1, u2, u3, u4, u5, pv6); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_bbdduupv(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_bbdduupv proc = (delg_bbdduupv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bbdduupv));
            bool b1 = false; double d2 = 0.0; double d3 = 0.0; uint u4 = new uint(); uint u5 = new uint(); IntPtr pv6 = IntPtr.Zero; try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); u4 = (uint)test.SolveIntExp(Arguments[3].Value, paramArray); u5 = (uint)test.SolveIntExp(Arguments[4].Value, paramArray); bool res = proc(b1, d2, d3, u4, u5, pv6); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        //----------------------------------------------------------
        private string _invoke_ib(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_ib proc = (delg_ib)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ib));
            // Int results are formatted with int.ToString(), so a negative status such as -1 comes
            // back as "-1".
            bool b1 = false; try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); int res = proc(b1); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_ii(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_ii proc = (delg_ii)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ii));
            int n1 = 0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); int res = proc(n1); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_iu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_iu proc = (delg_iu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_iu));
            uint u1 = new uint(); try { u1 = (uint)test.SolveIntExp(Arguments[0].Value, paramArray); int res = proc(u1); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_id(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_id proc = (delg_id)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_id));
            double d1 = 0.0; try { d1 = test.SolveDoubleExp(Arguments[0].Value, paramArray); int res = proc(d1); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_iib(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_iib proc = (delg_iib)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_iib));
            int n1 = 0; bool b2 = false; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); b2 = test.SolveBoolExp(Arguments[1].Value, paramArray); int res = proc(n1, b2); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_iid(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_iid proc = (delg_iid)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_iid));
            int n1 = 0; double d2 = 0.0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); int res = proc(n1, d2); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_iiiii(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_iiiii proc = (delg_iiiii)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_iiiii));
            // The shape is an int return plus four int arguments, so expressions 0 to 3 are read.
            int n1 = 0; int n2 = 0; int n3 = 0; int n4 = 0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); n2 = test.SolveIntExp(Arguments[1].Value, paramArray); n3 = test.SolveIntExp(Arguments[2].Value, paramArray); n4 = test.SolveIntExp(Arguments[3].Value, paramArray); int res = proc(n1, n2, n3, n4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_ibbdd(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_ibbdd proc = (delg_ibbdd)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ibbdd));
            bool b1 = false; bool b2 = false; double d3 = 0.0; double d4 = 0.0; try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); b2 = test.SolveBoolExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); d4 = test.SolveDoubleExp(Arguments[3].Value, paramArray); int res = proc(b1, b2, d3, d4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_ibddi(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_ibddi proc = (delg_ibddi)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ibddi));
            bool b1 = false; double d2 = 0.0; double d3 = 0.0; int n4 = 0; try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); n4 = test.SolveIntExp(Arguments[3].Value, paramArray); int res = proc(b1, d2, d3, n4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_iiiiii(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_iiiiii proc = (delg_iiiiii)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_iiiiii));
            // An int return with five int arguments, read from expressions 0 to 4.
            int n1 = 0; int n2 = 0; int n3 = 0; int n4 = 0; int n5 = 0; try { n1 = test.SolveIntExp(Arguments[0].Value, paramArray); n2 = test.SolveIntExp(Arguments[1].Value, paramArray); n3 = test.SolveIntExp(Arguments[2].Value, paramArray); n4 = test.SolveIntExp(Arguments[3].Value, paramArray); n5 = test.SolveIntExp(Arguments[4].Value, paramArray); int res = proc(n1, n2, n3, n4, n5); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        //----------------------------------------------------------
        private string _invoke_di(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_di proc = (delg_di)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_di));
            // Double results use double.ToString() with the current culture. On a system whose
            // decimal separator is a comma, 1.5 comes back as "1,5".
            int i = 0; try { i = test.SolveIntExp(Arguments[0].Value, paramArray); double res = proc(i); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_dbdu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_dbdu proc = (delg_dbdu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_dbdu));
            bool b1 = false; double d2 = 0.0; uint u3 = new uint(); try { b1 = test.SolveBoolExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); u3 = (uint)test.SolveIntExp(Arguments[2].Value, paramArray); double res = proc(b1, d2, u3); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_ddddu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            delg_ddddu proc = (delg_ddddu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ddddu));
            double d1 = 0.0; double d2 = 0.0; double d3 = 0.0; uint u4 = new uint(); try { d1 = test.SolveDoubleExp(Arguments[0].Value, paramArray); d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray); d3 = test.SolveDoubleExp(Arguments[2].Value, paramArray); u4 = (uint)test.SolveIntExp(Arguments[3].Value, paramArray); double res = proc(d1, d2, d3, u4); return res.ToString(); } catch (Exception ex) { return ex.ToString(); }
        }
        private string _invoke_ddduuu(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            double d1 = 0.0; double d2 = 0.0; uint u3 = 0; uint u4 = 0; uint u5 = 0;
            try
            {
                // Here delegate creation sits inside the try, so a missing export returns
                // exception text instead of the null InvokeMethod would otherwise give.
                delg_ddduuu proc = (delg_ddduuu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_ddduuu));
                d1 = test.SolveDoubleExp(Arguments[0].Value, paramArray);
                d2 = test.SolveDoubleExp(Arguments[1].Value, paramArray);
                u3 = (uint)test.SolveIntExp(Arguments[2].Value, paramArray);
                u4 = (uint)test.SolveIntExp(Arguments[3].Value, paramArray);
                u5 = (uint)test.SolveIntExp(Arguments[4].Value, paramArray);
                double res = proc(d1, d2, u3, u4, u5);
                return res.ToString();
            } catch (Exception ex) { return ex.ToString(); }
        }
        //----------------------------------------------------------
        private string _invoke_s(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray)
        {
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            try
            {
                // As in _invoke_ddduuu, a missing export is caught here and reported as text.
                delg_s proc = (delg_s)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_s));
                // A null native string makes proc() return null, so ToString throws
                // NullReferenceException, which is returned as its text.
                return proc().ToString();
            }
            catch (Exception ex) { return ex.ToString(); }
        }
        #endregion
        private string _iSolveApiFormatStr(API_PARAM_TYPE type)
        {
            // Stays empty for types that neither branch handles, so such a type adds no letters to
            // the key.
            string sFormat = "";
            // Indexes sFormatStrArray by the enum's integer value, so that array's order has to
            // follow the enum's numbering up to PARAM_PV.
            if ((int)type <= (int)API_PARAM_TYPE.PARAM_PV)
            {
                sFormat = sFormatStrArray[(int)type];
            }
            else if ((int)type >= (int)API_PARAM_TYPE.PARAM_PV_DEFER)
            {
                // PARAM_PV_DEFER and later types count as "i", so they select handlers with an int
                // in that slot.
                sFormat = "i";
            }
            return sFormat;
        }
        private string _iSolveApiFormatStr(KeyValuePair<API_PARAM_TYPE, string>[] Arguments, API_PARAM_TYPE rtype = API_PARAM_TYPE.PARAM_INT)
        {
            // The return letters come first, then one group per argument in order. Example: if the
            // return type maps to "i" and the arguments map to "i" and "d", the key is "iid" and
            // _invoke_iid is chosen. A caller that omits rtype is treated as calling a
            // PARAM_INT-returning function.
            string sFormat = _iSolveApiFormatStr(rtype);
            foreach (var item in Arguments)
            {
                sFormat += _iSolveApiFormatStr(item.Key);
            }
            return sFormat;
        }
        /// <summary>
        /// Loads the library on the first call and fills the handler table during that load. Later
        /// calls see a nonzero _sDll and return true at once. A failed LoadLibrary leaves _sDll at
        /// zero, so the next call tries again.
        /// </summary>
        protected bool _initDLL()
        {
            if (_sDll == IntPtr.Zero)
            {
                // Load DLL
                if (IntPtr.Zero == (_sDll = NativeMethods.LoadLibrary(DllFile)))
                {
                    NativeMethods.GetLastError();
                    return false;
                }
                // 델리게이트 체크
                if(InvokeDelgDict == null)
                {
                    // Keys must equal the strings _iSolveApiFormatStr builds. For a shape with no
                    // entry here, InvokeMethod returns null without touching the DLL.
                    InvokeDelgDict = new Dictionary<string, API_GENERIC>();
                    InvokeDelgDict.Add("v", _invoke_v);
                    InvokeDelgDict.Add("vi", _invoke_vi);
                    InvokeDelgDict.Add("viii",_invoke_viii);
                    InvokeDelgDict.Add("vpv", _invoke_vpv);
                    InvokeDelgDict.Add("b", _invoke_b);
                    InvokeDelgDict.Add("bpv", _invoke_bpv);
                    InvokeDelgDict.Add("bu", _invoke_bu);
                    InvokeDelgDict.Add("buu", _invoke_buu);
                    InvokeDelgDict.Add("bdu", _invoke_bdu);
                    InvokeDelgDict.Add("bbbdu", _invoke_bbbdu);
                    InvokeDelgDict.Add("bbddi", _invoke_bbddi);
                    InvokeDelgDict.Add("bduuuupv", _invoke_bduuuupv);
                    InvokeDelgDict.Add("bbdduupv", _invoke_bbdduupv);
                    InvokeDelgDict.Add("ib", _invoke_ib);
                    InvokeDelgDict.Add("ii", _invoke_ii);
                    InvokeDelgDict.Add("iu", _invoke_iu);
                    InvokeDelgDict.Add("id", _invoke_id);
                    InvokeDelgDict.Add("iib", _invoke_iib);
                    InvokeDelgDict.Add("iid", _invoke_iid);
                    InvokeDelgDict.Add("iiiii", _invoke_iiiii);
                    InvokeDelgDict.Add("ibbdd", _invoke_ibbdd);
                    InvokeDelgDict.Add("ibddi", _invoke_ibddi);
                    InvokeDelgDict.Add("iiiiii", _invoke_iiiiii);
                    InvokeDelgDict.Add("di", _invoke_di);
                    InvokeDelgDict.Add("dbdu", _invoke_dbdu);
                    InvokeDelgDict.Add("ddddu", _invoke_ddddu);
                    InvokeDelgDict.Add("ddduuu", _invoke_ddduuu);
                    InvokeDelgDict.Add("s", _invoke_s);
                }
            }
            return true;
        }
        /// <summary>
        /// The typed Invoke_ methods bypass the key table. Each one loads the library if needed,
        /// returns quietly when the export is missing, and calls it with the caller's values. This
        /// one also swallows any exception without notice.
        /// </summary>
        public void Invoke_v(string API)
        {
            if (!_initDLL()) return;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return;
            try { delg_v proc = (delg_v)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_v)); proc(); }
            catch { }
        }
        /// <summary>
        /// The caller's pointer is passed through unchanged, unlike _invoke_vpv, which sends
        /// IntPtr.Zero.
        /// </summary>
        public void Invoke_vpv(string API, IntPtr arguPV)
        {
            if (!_initDLL()) return;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return;
            try { delg_vpv proc = (delg_vpv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_vpv)); proc(arguPV); }
            catch { }
        }
        public bool Invoke_b(string API)
        {
            if (!_initDLL()) return false;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return false;
            // An exception shows a message box with the API name and exception text, then reports
            // false. So false can mean a load failure, a missing export, a native false, or an
            // error.
            try { delg_b proc = (delg_b)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_b)); return proc(); }
            catch (Exception ex) { MessageBox.Show(API + "\n" + ex.ToString(), "Call DLL Error"); return false; }
        }
        /// <summary>
        /// Returns an empty string for a load failure, a missing export or an exception. A native
        /// null pointer comes back as null.
        /// </summary>
        public string Invoke_s(string API)
        {
            if (!_initDLL()) return "";
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return "";
            try { delg_s proc = (delg_s)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_s)); return proc(); }
            catch (Exception ex) { MessageBox.Show(API + "\n" + ex.ToString(), "Call DLL Error"); return ""; }
        }
        /// <summary>
        /// Unlike Invoke_b, failures here are silent and simply return false.
        /// </summary>
        public bool Invoke_bpv(string API, IntPtr arguPV) // board_id 0x00000200
        {
            if (!_initDLL()) return false;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return false;
            try { delg_bpv proc = (delg_bpv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bpv)); return proc(arguPV); }
            catch { return false; }
        }
        /// <summary>
        /// Follows the Invoke_bpv pattern, with the pointer and both uint values passed straight
        /// through.
        /// </summary>
        public bool Invoke_bpvuu(string API, IntPtr arguPV, uint arguU1, uint arguU2) // Video 연결 및 연결된 Video Sync 받기
        {
            if (!_initDLL()) return false;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return false;
            try { delg_bpvuu proc = (delg_bpvuu)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_bpvuu)); return proc(arguPV, arguU1, arguU2); }
            catch { return false; }
        }
        /// <summary>
        /// Returns the raw pointer from the export. IntPtr.Zero stands both for failure and for a
        /// native null result, and the caller decides what the pointer refers to and how it is
        /// released.
        /// </summary>
        public IntPtr Invoke_pv(string API)
        {
            if (!_initDLL()) return IntPtr.Zero;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return IntPtr.Zero;
            try { delg_pv proc = (delg_pv)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_pv)); return proc(); }
            catch (Exception ex) { MessageBox.Show(API + "\n" + ex.ToString(), "Call DLL Error"); return IntPtr.Zero; }
        }
        /// <summary>
        /// len and offset go through as given, so the caller keeps them within key's bounds.
        /// </summary>
        public void Invoke_vppcii(string API, ref byte[] key, int len, int offset)
        {
            if (!_initDLL()) return;
            IntPtr handle = NativeMethods.GetProcAddress(_sDll, API);
            if (handle == IntPtr.Zero) return;
            try { delg_vppcii proc = (delg_vppcii)Marshal.GetDelegateForFunctionPointer(handle, typeof(delg_vppcii)); proc(ref key, len, offset); }
            catch { }
        }
        /// <summary>
        /// Returns null when the library fails to load, when no handler matches the signature key,
        /// or when the handler throws outside its own try, such as for a missing export. Otherwise
        /// it returns the handler's text, which may itself be exception text.
        /// </summary>
        public string InvokeMethod(string API, assTest test, KeyValuePair<API_PARAM_TYPE, string>[] Arguments, KeyValuePair<int, object>[] paramArray, API_PARAM_TYPE rtype)
        {
            if (!_initDLL()) return null;
            string sKey = _iSolveApiFormatStr(Arguments, rtype);
            string retStr = null;
            if (!InvokeDelgDict.ContainsKey(sKey)) return retStr;
            try
            {
                retStr = InvokeDelgDict[sKey](API, test, Arguments, paramArray);
            }
            catch(Exception) // 컴파일 시점에 알 수 없고, 런타임시점에 DLL에 이미 모든 걸 정의가 끝나게 되어 있음.. 하므로 절대로 Exception이 날 수 없는 구조임으로 (아니라면 DLL문제) 그냥 둠.
            {
            }
            return retStr;
        }

        //-----------------------------------------------------------------------

        public static class NativeMethods
        {
            /// <summary>
            /// With the default ANSI charset, LoadLibrary takes the ANSI entry point. A DllFile
            /// path with characters outside the system code page may therefore fail to load.
            /// </summary>
            [DllImport("kernel32.dll")]
            public static extern IntPtr LoadLibrary(string dllToLoad);
            [DllImport("kernel32.dll")]
            public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
            [DllImport("kernel32.dll")]
            public static extern bool FreeLibrary(IntPtr hModule);
            [DllImport("kernel32.dll")]
            public static extern int GetLastError();
        }
        // generic delegate
        #region 일반적인 실행권한 코딩 경우의 수 (from U2s_deviceSDK.cs)
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void delg_v();
        /// <summary>
        /// Every delegate here uses Cdecl, so the exports have to use the cdecl convention. On
        /// 32-bit, a stdcall export called this way leaves the stack unbalanced.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void delg_vi(int i);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void delg_viii(int n1, int n2, int n3);
        /// <summary>
        /// I1 on the return reads a one-byte C++ bool. Without it the marshaler expects a four-byte
        /// BOOL and can misread the upper bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_b();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bpv(IntPtr pv);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bu(uint u);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_buu(uint u1, uint u2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bdu(double d, uint u);
        /// <summary>
        /// The parameter bools carry no MarshalAs, so each is sent as a four-byte BOOL even though
        /// the return value is read as one byte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bbbdu(bool b1, bool b2, double d3, uint u4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bbddi(bool b1, double d2, double d3, int n4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bduuuupv(double d1, uint u2, uint u3, uint u4, uint u5, IntPtr pv6);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bbdduupv(bool b1, double d2, double d3, uint u4, uint u5, IntPtr pv6);
        /// <summary>
        /// Used only by Invoke_bpvuu. The handler table has no "bpvuu" key, so InvokeMethod cannot
        /// reach this shape.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool delg_bpvuu(IntPtr pv, uint u1, uint u2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_ib(bool b1);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_ibbdd(bool b1, bool b2, double d3, double d4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_ibddi(bool b1, double d2, double d3, int n4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_ii(int n1);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_iib(int n1, bool b2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_id(double d1);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_iid(int n1, double d2);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_iiiii(int n1, int n2, int n3, int n4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_iiiiii(int n1, int n2, int n3, int n4, int n5);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int delg_iu(uint u1);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double delg_dbdu(bool b1, double d2, uint u3);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double delg_di(int i);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double delg_ddddu(double d1, double d2, double d3, uint u4);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double delg_ddduuu(double d1, double d2, uint u3, uint u4, uint u5);
        /// <summary>
        /// The marshaler copies the returned char* as ANSI text and then frees that pointer with
        /// CoTaskMemFree, so the export has to return memory allocated that way.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        private delegate string delg_s();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void delg_vpv(IntPtr pv);
        /// <summary>
        /// Used only by Invoke_pv. The handler table has no "pv" key.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr delg_pv();
        /// <summary>
        /// Used only by Invoke_vppcii. The handler table has no key for this shape.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void delg_vppcii(ref byte[] rab, int len, int offset);
        #endregion
        //-----------------------------------------------------------------------
    }
}
