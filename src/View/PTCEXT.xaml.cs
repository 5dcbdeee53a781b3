/*
 * Shows live readings and sends calibration points for the board registered as SensorDriver3,
 * using the EXT signals. The constructor resolves the board and, unless running OFFLINE, starts a
 * loop that every 500 ms copies conductivity, pH and temperature from
 * GlobalSensorData.SignalValueDic into the UI. StopUpdateThread asks that loop to end. Each
 * calibration button parses its box, calls the driver, and on success shows its state marker and
 * logs the value. No calibration readback exists here.
 */
using SolroRel.Command;
using SolroRel.Log;
using SolroRel.Parameter;
using SolroRel.Sensor;
using SensorBoard03;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// Interaction logic for PTCEXT.xaml
    /// </summary>
    public partial class PTCEXT : UserControl
    {
        /// <summary>
        /// Runs only if the constructor started it; otherwise StopUpdateThread has nothing to
        /// cancel.
        /// </summary>
        BackgroundWorker _updateWorker = new BackgroundWorker();
        /// <summary>
        /// Null when no SensorDriver3 entry exists or its Device is not a SensorBoard03; every
        /// handler checks for that.
        /// </summary>
        private SensorBoard03.SensorBoard03 _driver = null;
        public PTCEXT()
        {
            InitializeComponent();

            // Resolved before the offline check, so calibration can still reach the board when
            // live updates are off.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.SensorDriver3))
            {
                _driver = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.SensorDriver3].Device as SensorBoard03.SensorBoard03;
            }

            // Offline mode skips the live-reading loop only.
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
        /// Runs at least once. Each cycle blocks on Dispatcher.Invoke until the UI thread has
        /// applied the values.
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

                        // A missing key leaves that box with its last shown text.
                        if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.CondEXTReading))
                        {
                            // Converted to double, then shown to three decimals.
                            cond.Text = string.Format("{0:F3}",Convert.ToDouble(GlobalSensorData.SignalValueDic[SignalEnum.CondEXTReading].Value));
                        }
                          if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.CondEXTReading2))
                        {
                            condExt.Text = string.Format("{0:F3}", Convert.ToDouble(GlobalSensorData.SignalValueDic[SignalEnum.CondEXTReading2].Value));
                        }
                        if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.PHEXTReading))
                        {
                            // Formatted directly to two decimals without conversion.
                            ph.Text = string.Format("{0:F2}", GlobalSensorData.SignalValueDic[SignalEnum.PHEXTReading].Value);
                        }
                           if (GlobalSensorData.SignalValueDic.ContainsKey(SignalEnum.TemperatureEXTReading))
                           {
                               temp.Text = string.Format("{0:F2}", GlobalSensorData.SignalValueDic[SignalEnum.TemperatureEXTReading].Value);
                           }
                    }
                    catch (Exception ex)
                    {
                        // The loop keeps going after an error, so a repeating failure shows a box
                        // each cycle.
                        MessageBox.Show(ex.ToString());
                    }
                }));

                // Sleeping here keeps the UI thread free between refreshes.
                System.Threading.Thread.Sleep(500);
            }
            while (!bgWorker.CancellationPending);
        }
        /// <summary>
        /// Cancellation only takes effect after the loop's current sleep ends.
        /// </summary>
        public void StopUpdateThread()
        {
            if (_updateWorker.IsBusy)
                _updateWorker.CancelAsync();
        }
        /// <summary>
        /// The entered value is multiplied by 1000 before it goes to the board, for example "1.413"
        /// is sent as 1413. Text that is not a number sends nothing.
        /// </summary>
        private void cond0Button_Click(object sender, RoutedEventArgs e)
        {
            // The marker and log entry require both a parsed number and a true result from
            // CondCalibSet; parsing uses the current culture.
            if (_driver != null && double.TryParse(cond0.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond0State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Conductivity Calibration:  Cond0 = {0}", cond0.Text));
            }
        }

        private void cond1Button_Click(object sender, RoutedEventArgs e)
        {
            // Same scaling by 1000 as cond0; "12.88" is sent as 12880.
            if (_driver != null && double.TryParse(cond1.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond1State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Conductivity Calibration:  Cond1 = {0}", cond1.Text));
            }
        }

        private void cond2Button_Click(object sender, RoutedEventArgs e)
        {
            if (_driver != null && double.TryParse(cond2.Text, out double value) && _driver.CondCalibSet(value * 1000))
            {
                cond2State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Conductivity Calibration:  Cond2 = {0}", cond2.Text));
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
            // pH values are sent unscaled.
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
            // The temperature point is sent unscaled; a false return leaves temp1State as it was.
            if (_driver != null && double.TryParse(temp1.Text, out double value) && _driver.TempCalibSet(value))
            {
                temp1State.Visibility = Visibility.Visible;
                LogManager.Enqueue2SystemLog(LogTypeEnum.SYS, string.Format("Temp Calibration:  temp1 = {0}", temp1.Text));

            }
        }
        
    }
}
