/*
 * Shows live conductivity, pH and temperature readings and sends calibration points to the board
 * registered as SensorDriver2. The constructor looks up the board. Unless the run type is OFFLINE,
 * it then starts a background loop that every 500 ms copies values from the shared
 * GlobalSensorData.SignalValueDic into text boxes on the UI thread. StopUpdateThread ends that
 * loop. Each calibration button parses its text box and calls the driver. Only when the driver
 * reports success does it show the matching state marker and write a system log entry.
 * Button_Click reads the stored calibration back and spreads its fields over seven boxes.
 */
using SolroRel.Command;
using SolroRel.Log;
using SolroRel.Parameter;
using SolroRel.Sensor;
using SensorBoard02;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// Interaction logic for PTC.xaml
    /// </summary>
    public partial class PTC : UserControl
    {
        /// <summary>
        /// Started only from the constructor, so in offline mode or without a board it never runs
        /// and StopUpdateThread does nothing.
        /// </summary>
        BackgroundWorker _updateWorker = new BackgroundWorker();
        /// <summary>
        /// Null when no SensorDriver2 entry exists or its Device is another type; every handler
        /// checks it before use.
        /// </summary>
        private SensorBoard02.SensorBoard02 _driver = null;
        public PTC()
        {
            InitializeComponent();

            // The lookup runs before the offline check, so in offline mode the calibration buttons
            // can still reach a registered board even though no live readings are shown.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.SensorDriver2))
            {
                _driver = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.SensorDriver2].Device as SensorBoard02.SensorBoard02;
            }

            if (SystemParam.RunType == RunTypeEnum.OFFLINE)
                return;

            if (_driver != null)
            {
                _updateWorker.DoWork += _updateWorker_DoWork;
                _updateWorker.WorkerSupportsCancellation = true;
                _updateWorker.RunWorkerAsync();
            }
            
        }

        /// <summary>
        /// The body runs at least once before cancellation is checked. Dispatcher.Invoke blocks
        /// this worker until the UI update finishes, so updates never pile up.
        /// </summary>
        private void _updateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgWorker = (BackgroundWorker)sender;

            do
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {

                        // Each signal is guarded by ContainsKey; a signal not yet in the
                        // dictionary leaves its box showing the previous text.
                        if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.CondReading))
                        {
                            // Converted to double before formatting with three decimals, so a
                            // reading of 1.41349 shows as "1.413".
                            cond.Text = string.Format("{0:F3}",Convert.ToDouble(GlobalSensorData.SignalValueDic[SignalEnum.CondReading].Value));
                        }
                         if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.CondReading2))
                        {
                            condExt.Text = string.Format("{0:F3}", Convert.ToDouble(GlobalSensorData.SignalValueDic[SignalEnum.CondReading2].Value));
                        }
                        if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.PHReading))
                        {
                            // Unlike conductivity, pH and temperature are formatted without
                            // conversion; a numeric 7.004 shows as "7.00".
                            ph.Text = string.Format("{0:F2}", GlobalSensorData.SignalValueDic[SignalEnum.PHReading].Value);
                        }
                           if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.TemperatureReading))
                           {
                               temp.Text = string.Format("{0:F2}", GlobalSensorData.SignalValueDic[SignalEnum.TemperatureReading].Value);
                           }
                    }
                    catch (Exception ex)
                    {
                        // The error is shown and the loop continues, so an error that keeps
                        // happening opens a new box on every cycle.
                        MessageBox.Show(ex.ToString());
                    }
                }));

                // Sleeps the worker thread, not the UI thread, setting the roughly 500 ms refresh
                // interval.
                System.Threading.Thread.Sleep(500);
            }
            while (!bgWorker.CancellationPending);
        }
        /// <summary>
        /// CancelAsync only raises CancellationPending. The loop sees it after its current update
        /// and sleep, so it stops up to about half a second later.
        /// </summary>
        public void StopUpdateThread()
        {
            if (_updateWorker.IsBusy)
                _updateWorker.CancelAsync();
        }
        /// <summary>
        /// The value is scaled by 1000 before it is sent, for example "12.88" becomes 12880.
        /// Non-numeric text sends nothing.
        /// </summary>
        private void cond0Button_Click(object sender, RoutedEventArgs e)
        {
            // The conditions short-circuit in order: no driver or unparsable text skips the call.
            // The marker and log appear only when CondCalibSet returns true. Parsing follows the
            // current culture's decimal separator.
            if (_driver != null && double.TryParse(cond0.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond0State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Conductivity Calibration:  Cond0 = {0}", cond0.Text));
            }
        }

        /// <summary>
        /// Same steps as cond0 from the cond1 box; the call carries only the scaled value, not
        /// which point it is.
        /// </summary>
        private void cond1Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver != null && double.TryParse(cond1.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond1State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS,string.Format("Conductivity Calibration:  Cond1 = {0}", cond1.Text));
            }
        }

        private void cond2Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver != null && double.TryParse(cond2.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond2State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS,string.Format("Conductivity Calibration:  Cond2 = {0}", cond2.Text));

            }
        }

        private void cond3Button_Click(object sender, RoutedEventArgs e)
        {
            
            if (_driver != null && double.TryParse(cond3.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond3State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Conductivity Calibration:  Cond3 = {0}", cond3.Text));
            }
        }

        private void ph1Button_Click(object sender, RoutedEventArgs e)
        {
            // pH points are sent unscaled, so "7.00" goes to the board as 7.
            if (_driver != null && double.TryParse(ph1.Text, out double value) && _driver.PhCalibSet(value))
            {
                ph1State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("pH Calibration:  pH1 = {0}", ph1.Text));
            }
        }

        private void ph2Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver != null && double.TryParse(ph2.Text, out double value) && _driver.PhCalibSet(value))
            {
                ph2State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("pH Calibration:  pH2 = {0}", ph2.Text));

            }
           
        }

        private void ph3Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver != null && double.TryParse(ph3.Text, out double value) && _driver.PhCalibSet(value))
            {
                ph3State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("pH Calibration: pH3 = {0}", ph3.Text));
            }
        }

        private void temp1Button_Click(object sender, RoutedEventArgs e)
        {
            // Temperature is sent as entered, without scaling.
            if (_driver != null && double.TryParse(temp1.Text, out double value) && _driver.TempCalibSet(value))
            {
                temp1State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Temp Calibration:  temp1 = {0}", temp1.Text));

            }
        }

        /// <summary>
        /// Reads the calibration stored on the board and fills the seven parameter boxes from it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver == null)
                return;

            string s = _driver.ReadPTCCalib();

            // A null reply or one without "Calib" is ignored, leaving the boxes unchanged.
            if (s != null && s.Contains("Calib"))
            {
                // Fields are separated by '/'. Fewer than seven fields changes nothing, and any
                // fields after the seventh are ignored.
                string[] ss = s.Split('/');
                if (ss.Length > 0)
                {
                    if (ss.Length >= 7)
                    {
                        // The first field loses its first nine characters, so a 12-character field
                        // leaves 3. A field of nine or fewer characters leaves box a untouched
                        // while the others still update.
                        if(ss[0].Length>9)
                            a.Text = ss[0].Substring(9);
                        b.Text = ss[1];
                        c.Text = ss[2];
                        E0.Text = ss[3];
                        k4.Text = ss[4];
                        dt.Text = ss[5];
                        TpCp.Text = ss[6];
                    }
                }

            }
        }
    }
}
