/*
 * Draws a live waveform for a test run from samples pushed by the device SDK. addGraph builds a
 * two-curve ZedGraph chart and registers two native callbacks. Those callbacks write time and
 * amplitude pairs into 64-entry buffers, flush them into the curves, and raise sNeedUpdateZ. The
 * UI timer then repaints the chart and the play-time label. The form also registers a CmdCenter
 * command when shown, and on FormClosed it logs the final DialogResult under that name, so a
 * replayed entry closes the dialog the same way; FormClosing clears the SDK callbacks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json; // JsonToString JsonConvert
using Newtonsoft.Json.Linq; // JObject JToken JArray
using System.Timers; // Timers
using ZedGraph;

using BriteLor;

namespace UniStdAssist
{
    /// <summary>
    /// class TestRunDlgSECG inherited by TestRunDlgBase
    /// </summary>
    public partial class TestRunDlgSECG : TestRunDlgBase
    {

        #region CmdCenter 參數 宣告

        /// <summary>
        /// CmdCenter 宣告
        /// </summary>
        CmdCenter.CMD_GENERIC[]     WRAPs;  //CmdCenter 参数数组

        #endregion

        /// <summary>
        /// WRAP_EVT_TestRunDlgSECG_FormClosed
        /// </summary>
        /// <param name="argus">PARAM Objects[] 0:DialogResult</param>
        void WRAP_EVT_TestRunDlgSECG_FormClosed( object[] argus )
        {
            // argus[0] must hold a DialogResult, matching the single PARAM_DIALOG_RESULT type
            // given at registration, or the cast throws.
            EVT_TestRunDlgSECG_FormClosed(
                (DialogResult)argus[0] );
        }


        /// <summary>
        /// CmdCenter_registerCommands
        /// </summary>
        void CmdCenter_registerCommands()
        {
            // The wrapper array is built once per instance, so each Shown registers the same
            // delegate object.
            if( WRAPs == null )
            {
                WRAPs = new CmdCenter.CMD_GENERIC[1];
                WRAPs[0] =
                    WRAP_EVT_TestRunDlgSECG_FormClosed;
            }

            // The command name must match the one CmdCenter_FormClosed logs and
            // CmdCenter_unregisterCommands removes.
            CmdCenter.RegCmd(
                "EVT_TestRunDlgSECG_FormClosed",
                WRAPs[0],
                new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT } );
        }

        /// <summary>
        /// CmdCenter_unregisterCommands
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd(
                "EVT_TestRunDlgSECG_FormClosed" );
        }

        /// <summary>
        /// CmdCenter_init
        /// </summary>
        void CmdCenter_init()
        {
            // Tying registration to Shown and removal to FormClosed keeps the command registered
            // only while the dialog is open.
            this.Shown += new EventHandler( CmdCenter_Shown );
            this.FormClosed += new FormClosedEventHandler( CmdCenter_FormClosed );
        }


        /// <summary>
        /// CmdCenter_Shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdCenter_Shown( Object sender, EventArgs e )
        {
            CmdCenter_registerCommands();

            // The command is registered first, so its name exists before CmdCenter.ShowDialog
            // runs.
            CmdCenter.ShowDialog();
        }

        /// <summary>
        /// CmdCenter_FormClosed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdCenter_FormClosed( Object sender, EventArgs e )
        {
            CmdCenter_unregisterCommands();
            // Unregistering comes before logging, and the logged argument array has the same
            // one-element layout that WRAP_EVT_TestRunDlgSECG_FormClosed unpacks.
            CmdCenter.LogEvt(
                "EVT_TestRunDlgSECG_FormClosed",
                new object[] { this.DialogResult } );
        }


        /// <summary>
        /// EVT_TestRunDlgSECG_FormClosed
        /// </summary>
        /// <param name="result">DialogResult</param> 
        void EVT_TestRunDlgSECG_FormClosed( DialogResult result )
        {
            // The result is set before closing so the form ends with the replayed value.
            this.DialogResult = result;

            // Close must run on the thread that owns the form; Invoke marshals it there when the
            // call arrives from another thread.
            if( this.InvokeRequired )
            {
                Action action =
                     () => { //task
                         this.Close();
                     }; //End of Action

                this.Invoke( action );
            }
            else
                this.Close();

            // Runs in both branches, after the form has been asked to close.
            CmdCenter.CloseDialog();
        }


        /// <summary>
        /// Instances are handed to the SDK as native function pointers through
        /// Marshal.GetFunctionPointerForDelegate.
        /// </summary>
        public delegate void TimeAmplitudeCBDelegate( double time, double amp );

        /// <summary>
        /// Main-signal buffer: wrapped time and raw amplitude at matching indices, ZBufSize (64)
        /// entries each.
        /// </summary>
        private double[]                    ZtgBuf = new double[ZBufSize];
        private double[]                    ZampBuf = new double[ZBufSize];
        /// <summary>
        /// Pacing buffer: filled by PacingTimeAmplitudeCB and emptied only inside TimeAmplitudeCB's
        /// flush.
        /// </summary>
        private double[]                    ZtgBufPacing = new double[ZBufSize];
        private double[]                    ZampBufPacing = new double[ZBufSize];

        public TestRunDlgSECG( assTest test, KeyValuePair<int, Object>[] paramArray, MDIChild parent ) : base( test, paramArray, parent )
        {
            InitializeComponent();
            CmdCenter_init();

            this.SetWidget( 
                this.textBox_Params,
                this.textBox_SDKRoutines,
                this.textBox_Prompt, this.label_PromptTitle,
                this.numericUpDown_PromptValue, this.label_PromptPostfix,                 
                this.button_PromptContinue,
                this.label_TimeCount, this.label_Up, this.label_TimeAlarm,
                this.button_Edit, this.button_Close );

            // Needs panel_Testing_Graph, so it must follow InitializeComponent.
            this.addGraph();

        }
        private void addGraph()
        {
            #region ZedGraph 4 SET UP PANE
            // The control is sized to the panel here; panel_Testing_Graph_Resize keeps the sizes
            // matched later.
            Z = new ZedGraphControl();
            this.panel_Testing_Graph.Controls.Add( this.Z );
            this.Z.Size = this.panel_Testing_Graph.Size;

            this.Z.ScrollGrace = 0;
            this.Z.ScrollMaxX = 0;
            this.Z.ScrollMaxY = 0;
            this.Z.ScrollMaxY2 = 0;
            this.Z.ScrollMinX = 0;
            this.Z.ScrollMinY = 0;
            this.Z.ScrollMinY2 = 0;

            GraphPane pane = this.Z.GraphPane;
            // Curve order matters: the callbacks address CurveList[0] for the signal and
            // CurveList[1] for pacing.
            pane.AddCurve( "",
                new PointPairList(), Color.Blue, SymbolType.None );
            pane.AddCurve( "",
                new PointPairList(), Color.DarkViolet, SymbolType.None );

            pane.Title.Text = "   ";

            XAxis x = this.Z.GraphPane.XAxis;
            x.Title.Text = "";

            // Five X units match the callbacks' time wrap, which folds every sample into the range
            // 0 to under 5.
            x.Scale.Max = 5;
            x.Scale.MajorStep = 1.0;
            x.Scale.MinorStep = 0.2;

            x.MinorGrid.IsVisible = true;
            x.MinorGrid.DashOff = 1.0F;
            x.MinorGrid.DashOn = 5.0F;
            x.MinorGrid.Color = Color.Pink;

            x.MajorGrid.IsVisible = true;
            x.MajorGrid.DashOff = 0.0F;
            x.MajorGrid.DashOn = 10.0F;
            x.MajorGrid.Color = Color.Pink;

            x.Scale.FontSpec.Size = 30;

            // Y_LOOP 1 of 2 SET UP PANE 
            YAxis y = pane.YAxis;

            y.Title.Text = "";
            y.Scale.FontSpec.Size = 30;


            // Applies the initial Y scale from the checked radio button, which is Graph10 by
            // default.
            this.UpdateGraphScale( this, null );

            #endregion

            #region Time Amplitude CB SET UP
            assDeviceSDK sdk = _test.Standard().SDK;
            if( sdk != null)
            {
                // The delegates stay reachable through these fields while the SDK holds their
                // function pointers.
                fpTimeAmp = new TimeAmplitudeCBDelegate( TimeAmplitudeCB );
                sdk.Invoke_vpv( "RegisterTimeAmpCB", Marshal.GetFunctionPointerForDelegate( fpTimeAmp ) );

                fpPacingTimeAmp = new TimeAmplitudeCBDelegate( PacingTimeAmplitudeCB );
                sdk.Invoke_vpv( "RegisterPacingTimeAmpCB", Marshal.GetFunctionPointerForDelegate( fpPacingTimeAmp ) );
            }
            #endregion
        }

        private void resetGraph()
        {
            this.Z.GraphPane.CurveList[0].Clear();
            this.Z.GraphPane.CurveList[1].Clear();
        }

        ZedGraphControl                     Z;

        static TestRunDlgSECG.TimeAmplitudeCBDelegate       fpTimeAmp;
        static TestRunDlgSECG.TimeAmplitudeCBDelegate       fpPacingTimeAmp;


        /// <summary>
        /// YS is half the Y span and is added to every plotted amplitude, so an amplitude of 0 sits
        /// mid-chart.
        /// </summary>
        double                              YS;
        const int                           ZBufSize = 64;
        int                                 ZBufIdx;
        /// <summary>
        /// Wrapped time of the previous main sample, used to detect when the sweep restarts at 0.
        /// </summary>
        double                              lastTg;

        int                                 ZBufIdxPacing;


        private void UpdateGraphScale( Object sender, EventArgs e )
        {
            YAxis y = this.Z.GraphPane.YAxis;

            // THE Y AXIS SPANS 2 * YS
            this.YS = 2;

            // Graph5 gives YS 5 (Y 0 to 10), the default gives YS 2 (Y 0 to 4), and Graph20 gives
            // YS 1 (Y 0 to 2).
            if( radioButton_Testing_Graph5.Checked )
                this.YS = 5;

            if( radioButton_Testing_Graph20.Checked )
                this.YS = 1;

            // SET_UP AXIS OFFSET
            y.Scale.Max = 2 * this.YS;
            y.Scale.Min = 0;
            y.Scale.MajorStep = 1;
            y.Scale.MinorStep = 0.5;

            y.MinorGrid.IsVisible = true;
            y.MajorGrid.IsVisible = true;
            y.MinorGrid.Color = Color.Pink;
            y.MajorGrid.Color = Color.Pink;
            
            y.IsAxisSegmentVisible = false;

            y.MinorGrid.DashOff = 1.0F;
            y.MinorGrid.DashOn = 5.0F;

            y.MajorGrid.DashOff = 0.0F;
            y.MajorGrid.DashOn = 10.0F;

            // Clearing drops points that were plotted with the old YS offset.
            this.resetGraph();

            this.Z.Invalidate();
        }


        double                              _samplingValue;
        private void TimeAmplitudeCB( double time, double amp )
        {
            #region EKG STATE MACHINE PRE-DEFINE

            int lt;

            // Integer division folds time into 5-unit windows: for time 12.3, lt is 12, 12/5*5 is
            // 10, and tg is 2.3.
            lt = (int)time;
            // ALWAYS RESET THE CHART CLOCK TO 0, RUN MORE EFFICIENT THOUCH
            double tg = time - ( lt / 5 * 5 );

            // Flushes when the buffer holds 64 samples or when time wrapped backward, for example
            // from 4.9 to 0.1.
            if( ( ZBufIdx == ZBufSize || tg < lastTg ) )
            {
                // If the first buffered time is earlier than the last plotted X, a new sweep has
                // begun, so both curves are cleared before appending.
                if( this.Z.GraphPane.CurveList[0].NPts > 0 && ZtgBuf[0] < this.Z.GraphPane.CurveList[0].Points[ this.Z.GraphPane.CurveList[0].NPts - 1 ].X )
                {
                    this.Z.GraphPane.CurveList[0].Clear();
                    this.Z.GraphPane.CurveList[1].Clear();
                }
                for( int i = 0; i < ZBufIdx; i++ )
                {
                    // Amplitudes are shifted by YS so that they centre on the chart.
                    this.Z.GraphPane.CurveList[0].AddPoint( ZtgBuf[i], ZampBuf[i] + this.YS );
                }
                // Pacing points are flushed together with the main samples.
                for( int i = 0; i < ZBufIdxPacing; i++ )
                {
                    this.Z.GraphPane.CurveList[1].AddPoint( ZtgBufPacing[i], ZampBufPacing[i] + this.YS );
                }
                ZBufIdx = 0;
                ZBufIdxPacing = 0;

                // The timer tick, not this callback, performs the repaint.
                this.sNeedUpdateZ = true;
                // FEED THE TIME TEXT TO THE QUEUE
                this.sTime = time;
            }


            // After a flush the index is 0, so this write stays inside the 64 entries.
            ZtgBuf[ ZBufIdx ] = tg;
            ZampBuf[ ZBufIdx++ ] = amp;

            lastTg = tg;

            #endregion
        }

        private void PacingTimeAmplitudeCB( double time, double amp )
        {
            #region EKG STATE MACHINE PRE-DEFINE

            int lt;

            lt = (int)time;
            // ALWAYS RESET THE CHART CLOCK TO 0, RUN MORE EFFICIENT THOUCH
            time = time - ( lt / 5 * 5 );

            ZtgBufPacing[ ZBufIdxPacing ] = time;
            ZampBufPacing[ ZBufIdxPacing++ ] = amp;

            #endregion
        }


        private void SamplingCB( double value )
        {
            this._samplingValue = value;
        }


        double                                 sTime;
        bool                                sNeedUpdateZ;
        private void timer_updateGraphGUI_Tick( object sender, EventArgs e )
        {
            // Repaints only after a flush, not on every tick.
            if( this.sNeedUpdateZ == true )
            {
                this.Z.Invalidate();

                int raw, h, m, s;
                string timeStr;
                // For 3725 seconds: h is 1, m is 125/60 = 2, s is 5, so the label shows 01:02:05.
                raw = (int)this.sTime;
                h = raw / 3600;
                m = ( raw % 3600 ) / 60;
                s = raw % 60;

                timeStr = h.ToString( "00" ) + ":" + m.ToString( "00" ) + ":" + s.ToString( "00" );
                // The label is assigned only when the text changes.
                if( timeStr != this.label_Testing_PlayTime.Text )
                    this.label_Testing_PlayTime.Text = timeStr;

                this.sNeedUpdateZ = false;
            }
        }


        private void panel_Testing_Graph_Resize( object sender, EventArgs e )
        {
            // Z may still be null if the panel resizes before addGraph runs.
            if( this.Z != null )
            {
                this.Z.Size = this.panel_Testing_Graph.Size;
            }
        }


        private void TestRunDlgSECG_FormClosing( object sender, FormClosingEventArgs e )
        {
            assDeviceSDK sdk = _test.Standard().SDK;
            if( sdk != null )
            {
                // Registers a zero pointer for both callbacks, undoing addGraph's registrations
                // before the form closes.
                sdk.Invoke_vpv( "RegisterTimeAmpCB", ( IntPtr.Zero ) );
                sdk.Invoke_vpv( "RegisterPacingTimeAmpCB", ( IntPtr.Zero ) );
            }
        }
    }
}
