/*
 * Records user actions as text command lines and replays them later. Commands are registered by
 * name with a handler delegate and a list of parameter types. RunCmd logs each call through LogEvt
 * into CommandLog.txt and then runs the handler. Replay opens a log file and drives WinForms
 * timers that read one line per tick, parse the name and arguments back into typed objects, and
 * call the registered handler. During replay, ShowDialog and CloseDialog must bracket each modal
 * dialog so that a nested timer keeps reading lines while the dialog blocks. All state is static
 * and shared, and a non-null _player marks replay mode.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

namespace BriteLor
{
    public class CmdCenter
    {
        /// <summary>
        /// Each member's value is the index of its text in _TypeStrArray and _EnumStrArray, so the
        /// enum order and both arrays must stay aligned.
        /// </summary>
        public enum PARAM_TYPE
        {
            PARAM_BOOL = 0,
            PARAM_INT = 1,
            PARAM_FLOAT = 2,
            PARAM_DOUBLE = 3,
            PARAM_STRING = 4,
            PARAM_DIALOG_RESULT = 5,
            PARAM_MOUSE_BUTTONS = 6,
            PARAM_ARRAY_INT = 7,
            PARAM_POINT = 8,
            PARAM_LIST_STRING = 9,
            PARAM_ARRAY_STRING = 10
        }

        /// <summary>
        /// Handlers receive their arguments as one object array. During replay, _SolveParams
        /// converts these to the registered types, and a slot is null when the line has fewer
        /// values.
        /// </summary>
        public delegate void CMD_GENERIC(params object[] objs);

        public static string ARGU_REPLAY = "-replay ";

        /// <summary>
        /// C#-style type names, indexed by PARAM_TYPE value.
        /// </summary>
        private static string[] _TypeStrArray = {
            "bool",
            "int",
            "float",
            "double",
            "string",
            "DialogResult",
            "MouseButtons",
            "int[]",
            "Point",
            "List<string>",
            "string[]"
        };

        /// <summary>
        /// Names of the PARAM_TYPE members as text, indexed the same way.
        /// </summary>
        private static string[] _EnumStrArray = {
            "PARAM_BOOL",
            "PARAM_INT",
            "PARAM_FLOAT",
            "PARAM_DOUBLE",
            "PARAM_STRING",
            "PARAM_DIALOG_RESULT",
            "PARAM_MOUSE_BUTTONS",
            "PARAM_ARRAY_INT",
            "PARAM_POINT",
            "PARAM_LIST_STRING",
            "PARAM_ARRAY_STRING"
        };

        /// <summary>
        /// Matching is exact and case-sensitive; only string, List&lt;string&gt; and string[] also
        /// accept a capital S. Any other text yields -1 cast to PARAM_TYPE, which the two reverse
        /// lookups below turn into null.
        /// </summary>
        public static PARAM_TYPE SolveParamTypeFromStr(string sType)
        {
            if (sType == "bool")
                return PARAM_TYPE.PARAM_BOOL;
            else if (sType == "int")
                return PARAM_TYPE.PARAM_INT;
            else if (sType == "float")
                return PARAM_TYPE.PARAM_FLOAT;
            else if (sType == "double")
                return PARAM_TYPE.PARAM_DOUBLE;
            else if (sType == "string" || sType == "String")
                return PARAM_TYPE.PARAM_STRING;
            else if (sType == "DialogResult")
                return PARAM_TYPE.PARAM_DIALOG_RESULT;
            else if (sType == "MouseButtons")
                return PARAM_TYPE.PARAM_MOUSE_BUTTONS;
            else if (sType == "int[]")
                return PARAM_TYPE.PARAM_ARRAY_INT;
            else if (sType == "Point")
                return PARAM_TYPE.PARAM_POINT;
            else if (sType == "List<string>" || sType == "List<String>")
                return PARAM_TYPE.PARAM_LIST_STRING;
            else if (sType == "string[]" || sType == "String[]")
                return PARAM_TYPE.PARAM_ARRAY_STRING;
            else
                return (PARAM_TYPE)(-1);
        }

        public static string SolveStrFromParamType(PARAM_TYPE type)
        {
            int nIdx = (int)type;
            if (nIdx < 0 || nIdx >= _TypeStrArray.Length)
                return null;
            else
                return _TypeStrArray[nIdx];
        }

        public static string SolveEnumStrFromParamType(PARAM_TYPE type)
        {
            int nIdx = (int)type;
            // The bound is taken from _TypeStrArray, which has the same length as _EnumStrArray,
            // so the check covers both.
            if (nIdx < 0 || nIdx >= _TypeStrArray.Length)
                return null;
            else
                return _EnumStrArray[nIdx];
        }

        /// <summary>
        /// Maps a command name to its parameter types and handler. Both live calls through RunCmd
        /// and replayed lines in _Execute read it.
        /// </summary>
        private static Dictionary<string, KeyValuePair<PARAM_TYPE[], CMD_GENERIC>> _cmdMap = new Dictionary<string, KeyValuePair<PARAM_TYPE[], CMD_GENERIC>>();

        public static void RegCmd(string name, CMD_GENERIC func, params PARAM_TYPE[] paramTypes)
        {
            // Registering the same delegate again under a name returns early and keeps the stored
            // types. A different delegate replaces the entry, along with the new types.
            if (_cmdMap.ContainsKey(name))
            {
                if (_cmdMap[name].Value == func)
                    return;
            }
            _cmdMap[name] = new KeyValuePair<PARAM_TYPE[], CMD_GENERIC>(paramTypes, func);
        }

        public static void UnregCmd(string name)
        {
            _cmdMap.Remove(name);
        }

        public static void RunCmd(string name, params object[] objs)
        {
            KeyValuePair<PARAM_TYPE[], CMD_GENERIC> pair;
            // An unregistered name is ignored and not logged.
            if (!_cmdMap.TryGetValue(name, out pair))
                return;
            // Logging happens before the handler runs, so a command is written before any commands
            // its handler runs through RunCmd.
            LogEvt(name, objs);
            pair.Value(objs);
        }

        /// <summary>
        /// Open replay file. Both the procedure timer and the dialog timers read from it, sharing
        /// one read position.
        /// </summary>
        private static StreamReader _player = null;
        private static Timer _ProcedureTimer = null;
        /// <summary>
        /// Stack of timers, one per dialog opened with ShowDialog; the last entry belongs to the
        /// innermost dialog.
        /// </summary>
        private static List<Timer> _dialogTimerList = new List<Timer>();

        /// <summary>
        /// Opened on the first write and kept open until FlushCmdFile.
        /// </summary>
        private static StreamWriter _logger = null;

        /// <summary>
        /// Formats a value in the syntax _CvtStr reads back: int[] {1,2,3} becomes {1;2;3},
        /// Point(3,4) becomes {3;4}, and string lists or arrays join their items with ';' inside
        /// braces. Other values use ToString, so a bool logs as True, which Boolean.Parse accepts.
        /// </summary>
        private static string _objToString(object obj)
        {
            if (obj.GetType() == typeof(int[]))
            {
                int[] arr = (int[])obj;
                string outStr = "{";
                for (int i = 0; i < arr.Length; i++)
                {
                    outStr += arr[i].ToString();
                    if (i != arr.Length - 1)
                        outStr += ";";
                }
                outStr += "}";
                return outStr;
            }
            else if (obj.GetType() == typeof(Point))
            {
                Point p = (Point)obj;
                return "{" + p.X.ToString() + ";" + p.Y.ToString() + "}";
            }
            else if (obj.GetType() == typeof(List<string>) || obj.GetType() == typeof(string[]))
            {
                IList<string> lst = (IList<string>)obj;
                string outStr = "{";
                for (int i = 0; i < lst.Count; i++)
                {
                    outStr += lst[i];
                    if (i != lst.Count - 1)
                        outStr += ";";
                }
                outStr += "}";
                return outStr;
            }
            else
                return obj.ToString();
        }

        public static void LogEvt(string name, params object[] objs)
        {
            // Nothing is logged here during replay; _Execute writes each replayed line itself.
            if (_player != null)
                return;
            // For example, LogEvt("Open", 5, new Point(3,4)) writes Open(5,{3;4}).
            string logStr = name + "(";
            for (int i = 0; i < objs.Length; i++)
            {
                logStr += _objToString(objs[i]);
                if (i != objs.Length - 1)
                    logStr += ",";
            }
            logStr += ")";
            _logMsg(logStr);
        }

        private static void _logMsg(string msg, bool isCommon = false)
        {
            if (_logger == null)
            {
                try
                {
                    // false overwrites any existing CommandLog.txt, so each run starts a fresh
                    // log.
                    _logger = new StreamWriter("CommandLog.txt", false);
                }
                catch
                {
                    // If the file cannot be opened, the message is dropped, and the next call
                    // tries to open it again.
                    return;
                }
            }
            // Common lines start with '#', which _Execute skips on replay.
            if (isCommon)
                _logger.WriteLine("#" + msg);
            else
                _logger.WriteLine(msg);
            // Flushing after each line means what was written reaches the file even if the process
            // ends without FlushCmdFile.
            _logger.Flush();
        }

        public static void LogError(string msg)
        {
            // Each non-empty line of a multi-line message becomes its own '#' line, so none of it
            // is replayed as a command.
            string[] msgLines = msg.Split(new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string msgLine in msgLines)
                _logMsg(msgLine, true);
        }

        /// <summary>
        /// If the file cannot be opened, replay mode is not entered and no timer starts.
        /// </summary>
        public static void Replay(string cmdFile)
        {
            try
            {
                _player = new StreamReader(cmdFile);
            }
            catch
            {
                _player = null;
                return;
            }
            _ProcedureTimer = new Timer();
            _ProcedureTimer.Tick += TimerCallbackProcedure;
            // 1 ms: in effect every pass of the message loop reads the next line.
            _ProcedureTimer.Interval = 1;
            _ProcedureTimer.Start();
        }

        public static bool IsReplay()
        {
            return _player != null;
        }

        /// <summary>
        /// Call just before showing a modal dialog during replay; outside replay it does nothing.
        /// </summary>
        public static void ShowDialog()
        {
            if (_player == null)
                return;
            Timer timer = new Timer();
            timer.Tick += TimerCallbackDialog;
            // Same interval as the procedure timer. While a modal dialog runs its own message
            // loop, this timer keeps reading lines from the same shared reader.
            timer.Interval = 1;
            timer.Start();
            _dialogTimerList.Add(timer);
        }

        public static void CloseDialog()
        {
            if (_player == null)
                return;
            // Stops and pops the innermost dialog's timer, so calls must pair with ShowDialog in
            // reverse order.
            _dialogTimerList.Last().Stop();
            _dialogTimerList.RemoveAt(_dialogTimerList.Count - 1);
        }

        public static void AbortDialog()
        {
            if (_player == null)
                return;
            // Stops the innermost timer but leaves it in the list. It stays the last entry until
            // CloseDialog pops it or replay ends.
            _dialogTimerList.Last().Stop();
        }

        /// <summary>
        /// Runs one line per tick and ends replay once ReadLine returns null at end of file.
        /// </summary>
        private static void TimerCallbackProcedure(object sender, EventArgs args)
        {
            if (_player != null)
            {
                string cmdLine = _player.ReadLine();
                if (cmdLine != null)
                {
                    _Execute(cmdLine);
                    return;
                }
            }
            _replayFinish();
        }

        /// <summary>
        /// Does the same work as the procedure callback, on a timer owned by an open dialog.
        /// </summary>
        private static void TimerCallbackDialog(object sender, EventArgs args)
        {
            if (_player != null)
            {
                string cmdLine = _player.ReadLine();
                if (cmdLine != null)
                {
                    _Execute(cmdLine);
                    return;
                }
            }
            _replayFinish();
        }

        /// <summary>
        /// Stops every timer and closes the reader. This leaves replay mode, so LogEvt records
        /// again.
        /// </summary>
        private static void _replayFinish()
        {
            _player.Close();
            _player = null;
            foreach (Timer timer in _dialogTimerList)
                timer.Stop();
            _dialogTimerList.Clear();
            _ProcedureTimer.Stop();
            _ProcedureTimer = null;
        }

        /// <summary>
        /// Closing writes out anything still buffered and releases CommandLog.txt.
        /// </summary>
        public static void FlushCmdFile()
        {
            if (_logger != null)
                _logger.Close();
        }

        private static void _Execute(string cmdLine)
        {
            // Empty lines and '#' lines written by LogError are skipped and not copied to the new
            // log.
            if (cmdLine.Length == 0 || cmdLine[0] == '#')
                return;
            
            // The line is copied to the log before parsing, so lines with unknown names are still
            // recorded.
            _logMsg(cmdLine, false);

            int nParamStart = cmdLine.IndexOf('(');
            if (nParamStart < 0)
                return;
            // The name is everything before the first '(' and must match a registered name
            // exactly.
            string name = cmdLine.Substring(0, nParamStart);
            KeyValuePair<PARAM_TYPE[], CMD_GENERIC> pair;
            if (!_cmdMap.TryGetValue(name, out pair))
                return;
            // The text after '(' includes the closing ')'. _SolveParams ends the values at the
            // line's last ')', if it has one. For example "Open(5,x)" gives the pieces "5" and "x".
            string paramsLine = cmdLine.Substring(nParamStart + 1);
            pair.Value(_SolveParams(pair.Key, paramsLine));
        }

        private static object[] _SolveParams(PARAM_TYPE[] types, string paramLine)
        {
            // The text before the last ')' (all of it, when a cut line has none) is split on ','
            // into at most one piece per type, so a value may hold ')', and the last value may
            // hold ','. A value that is empty text disappears, so the later values shift one slot
            // left.
            int nParamEnd = paramLine.LastIndexOf(')');
            // For types {int,string} and the text "5,a,b)", the split limit of 2 gives "5" and
            // "a,b".
            string[] paramList = (nParamEnd < 0 ? paramLine : paramLine.Substring(0, nParamEnd)).Split(new char[] { ',' }, types.Length, StringSplitOptions.RemoveEmptyEntries);

            // The result has one slot per registered type, however many values the line holds.
            object[] resultList = new object[types.Length];

            // If the line has fewer pieces than types, the trailing slots stay null.
            for (int i = 0; i < paramList.Length; i++)
                resultList[i] = _CvtStr(types[i], paramList[i]);

            return resultList;
        }

        private static object _CvtStr(PARAM_TYPE type, string param)
        {
            // The scalar cases fall back to false, 0, Cancel or None when parsing fails.
            switch (type)
            {
                case PARAM_TYPE.PARAM_BOOL:
                    {
                        try
                        {
                            // Boolean.Parse ignores case and surrounding spaces, so both True and
                            // false parse.
                            return Boolean.Parse(param);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                case PARAM_TYPE.PARAM_INT:
                    {
                        try
                        {
                            return Int32.Parse(param);
                        }
                        catch
                        {
                            return 0;
                        }
                    }
                case PARAM_TYPE.PARAM_FLOAT:
                    {
                        try
                        {
                            return Single.Parse(param);
                        }
                        catch
                        {
                            return 0f;
                        }
                    }
                case PARAM_TYPE.PARAM_DOUBLE:
                    {
                        try
                        {
                            return Double.Parse(param);
                        }
                        catch
                        {
                            return 0.0;
                        }
                    }
                case PARAM_TYPE.PARAM_STRING:
                    {
                        // The text is returned as is, including any spaces after the comma.
                        return param;
                    }
                case PARAM_TYPE.PARAM_DIALOG_RESULT:
                    {
                        try
                        {
                            // Reads the member name that ToString wrote, such as OK.
                            return (DialogResult)Enum.Parse(typeof(DialogResult), param);
                        }
                        catch
                        {
                            return DialogResult.Cancel;
                        }
                    }
                case PARAM_TYPE.PARAM_MOUSE_BUTTONS:
                    {
                        try
                        {
                            return (MouseButtons)Enum.Parse(typeof(MouseButtons), param);
                        }
                        catch
                        {
                            return MouseButtons.None;
                        }
                    }
                case PARAM_TYPE.PARAM_ARRAY_INT:
                    {
                        // Braces and ';' all act as separators, so {1;2;3} gives 1,2,3 and {}
                        // gives an empty array. Unlike the scalar cases, a non-number here is not
                        // caught.
                        string[] subParams = param.Split(new char[] { '{', ';', '}' }, StringSplitOptions.RemoveEmptyEntries);
                        int[] arr = new int[subParams.Length];
                        for (int i = 0; i < subParams.Length; i++)
                            arr[i] = Int32.Parse(subParams[i]);
                        return arr;
                    }
                case PARAM_TYPE.PARAM_POINT:
                    {
                        string[] subParams = param.Split(new char[] { '{', ';', '}' }, StringSplitOptions.RemoveEmptyEntries);
                        Point p = new Point();
                        // Any count other than two numbers leaves the point at 0,0.
                        if(subParams.Length == 2)
                        {
                            p.X = Int32.Parse(subParams[0]);
                            p.Y = Int32.Parse(subParams[1]);
                        }
                        return p;
                    }
                case PARAM_TYPE.PARAM_LIST_STRING:
                    {
                        // Empty items drop out, so {a;;b} gives a list of two.
                        string[] subParams = param.Split(new char[] { '{', ';', '}' }, StringSplitOptions.RemoveEmptyEntries);
                        return new List<string>(subParams);
                    }
                case PARAM_TYPE.PARAM_ARRAY_STRING:
                    {
                        string[] subParams = param.Split(new char[] { '{', ';', '}' }, StringSplitOptions.RemoveEmptyEntries);
                        return subParams;
                    }
                default:
                    // Includes the -1 that SolveParamTypeFromStr returns for unknown text.
                    return null;
            }
        }

        /// <summary>
        /// Records each node's index from the root down. A node at Level 2 whose ancestors have
        /// indices 1 and 0 and whose own index is 3 gives {1,0,3}. The result can be logged with
        /// _objToString and read back as PARAM_ARRAY_INT.
        /// </summary>
        public static int[] SolveHierPathFromTreeNode(TreeNode node)
        {
            int[] hierPath = new int[node.Level + 1];
            TreeNode curNode = node;
            // The array is filled from the end because following Parent moves from the node up to
            // the root.
            for (int i = node.Level; i >= 0; i--)
            {
                hierPath[i] = curNode.Index;
                curNode = curNode.Parent;
            }
            return hierPath;
        }

        /// <summary>
        /// Walks the path down from the tree's root nodes. An index past the end of a level writes
        /// a '#' error line and returns null.
        /// </summary>
        public static TreeNode SolveTreeNodeFromHierPath(TreeView tree, int[] hierPath)
        {
            if (hierPath[0] >= tree.Nodes.Count)
            {
                LogError("TreeNode: " + _objToString(hierPath) + " Error!");
                return null;
            }
            TreeNode curNode = tree.Nodes[hierPath[0]];
            for(int i = 1; i < hierPath.Length; i++)
            {
                if (hierPath[i] >= curNode.Nodes.Count)
                {
                    LogError("TreeNode: " + _objToString(hierPath) + " Error!");
                    return null;
                }
                curNode = curNode.Nodes[hierPath[i]];
            }
            return curNode;
        }
    }
}
