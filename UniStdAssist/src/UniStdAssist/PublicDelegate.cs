/*
 * Declares the delegate types that serve as callback signatures for return values, triggers,
 * updates, execution end and device connection changes.
 */
namespace UniStdAssist
{
    public delegate void ReturnValueDelg(string sRV);
    public delegate void RoutineTriggerDelg(string fun);
    public delegate void VariableTriggerDelg(assVariableRun rec);
    /// <summary>
    /// isTimerBegin tells whether the timer is starting or ending.
    /// </summary>
    public delegate void TimerTriggerDelg(int seconds, bool isTimerBegin);
    public delegate void PromptTriggerDelg(string text, int flags);
    /// <summary>
    /// Takes no arguments, so a handler gets no data from the call itself.
    /// </summary>
    public delegate void IterVarUpdateDelg();
    public delegate void ExecuteEndDelg();
    public delegate void DeviceConnectChangedDelegate(assDeviceSDK sdk);

}
