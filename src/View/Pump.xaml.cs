/*
 * Runs a pump calibration screen. It gets the pump A and pump B business objects from the system
 * manager, takes the pump driver from pump A, and binds a list of measured/standard value pairs as
 * the data context. Outside simulation, a background worker polls the driver every two seconds for
 * the quadratic coefficients of the channel chosen in signalComboBox and shows them. Update fits a
 * formula to the value pairs, Set parses that formula's coefficients and writes them to the chosen
 * channel, and Reset writes the identity curve. Each write and zero calibration is logged.
 */
using SolroRel.Command.Base;
using SolroRel.Command.Business;
using SolroRel.Driver.Core.Interface;
using SolroRel.Log;
using SolroRel.Maintenance.ViewModel;
using SolroRel.Parameter;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SolroRel.Command;
using System.ComponentModel;

namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// Pump.xaml 的交互逻辑
    /// </summary>
    public partial class Pump : UserControl
    {
        /// <summary>
        /// Device of the pump A business, cast with as. It stays null if there is no pump A
        /// business or the device is not a SinglePortPumpBase, and then the worker exits at once.
        /// All five channels are read and written through it.
        /// </summary>
        private SinglePortPumpBase _pumpDriver = null;
        private PumpAOrSampleBusiness _businessA = null;
        private PumpBBusiness _businessB = null;
        private AdjustValueList _adjustValues = null;
        private BackgroundWorker _updateWorker = new BackgroundWorker();
        /// <summary>
        /// _formulaStr holds the last formula fitted by updateClick and is parsed by setClick, so
        /// pressing Set before Update writes a = b = c = 0.
        /// </summary>
        private string _lastFormulaStr = string.Empty, _formulaStr=string.Empty;
        /// <summary>
        /// Row last chosen in the list. ListViewItem_Selected sets it and readClick fills its
        /// measured value.
        /// </summary>
        private ValueItem _currentSelectedItem = null;

        public Pump()
        {
            InitializeComponent();
            // Each business is looked up on its own, and a missing entry leaves that field null.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.PUMP_A))
            {
                _businessA = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.PUMP_A] as PumpAOrSampleBusiness;
                _pumpDriver = _businessA.Device as SinglePortPumpBase;
            }
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.PUMP_B))
            {
                _businessB = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.PUMP_B] as PumpBBusiness;
            }
            _adjustValues = new AdjustValueList();
            this.DataContext = _adjustValues;

            // In simulation the worker is never wired or started, so nothing polls the driver and
            // StopUpdateThread finds it idle.
            if (SystemParam.RunType == RunTypeEnum.SIMULATION)
                return;

            _updateWorker.DoWork += new DoWorkEventHandler(_updateWorker_DoWork);
            _updateWorker.WorkerSupportsCancellation = true;
            // The current combo index is boxed as the worker argument and is the channel read on
            // the first cycle.
            _updateWorker.RunWorkerAsync(signalComboBox.SelectedIndex);
        }

        public void StopUpdateThread()
        {
            // Cancellation is cooperative: the loop checks CancellationPending only after a sleep
            // and a read, so it can finish one more cycle before stopping.
            if(_updateWorker.IsBusy)
                _updateWorker.CancelAsync();
        }

        private void _updateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker b = (BackgroundWorker)sender;

            if (_pumpDriver == null)
                return;

            int selectIndex = (int)e.Argument;
            do
            {
                // The sleep comes first, so the first read happens two seconds after the worker
                // starts.
                Thread.Sleep(2000);
                double ra, rb, rc;
                if (UpdateParameter(selectIndex, out ra, out rb, out rc))
                {
                    // Invoke blocks the worker until the UI thread has shown the result and copied
                    // back the combo selection. After each successful read, the next cycle reads
                    // whichever channel is selected then.
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            resetResultTextBox.Text = ra.ToString() + "X2 + " + rb.ToString() + "X + " + rc.ToString();

                            selectIndex = signalComboBox.SelectedIndex;
                        }));
                }
            } while (!b.CancellationPending);
        }

        /// <summary>
        /// Maps the combo index to a driver read: 0 A rate, 1 B rate, 2 A pressure, 3 B pressure, 4
        /// C pressure. Any other index, such as -1 with nothing selected, reads nothing and returns
        /// false with all three outputs zero.
        /// </summary>
        private bool UpdateParameter(int selectIndex, out double ra, out double rb, out double rc)
        {
            bool rst = false;
            ra = 0; rb = 0; rc = 0;

            switch (selectIndex)
            {
                case 0:     //ARate
                    rst = _pumpDriver.ReadPARateCL(ref ra, ref rb, ref rc);
                    break;
                case 1:
                    rst = _pumpDriver.ReadPBRateCL(ref ra, ref rb, ref rc);
                    break;
                case 2:
                    rst = _pumpDriver.ReadPAPressCL(ref ra, ref rb, ref rc);
                    break;
                case 3:
                    rst = _pumpDriver.ReadPBPressCL(ref ra, ref rb, ref rc);
                    break;
                case 4:
                    rst = _pumpDriver.ReadPCPressCL(ref ra, ref rb, ref rc);
                    break;
            }

            return rst;
        }

        private void addClick(object sender, RoutedEventArgs e)
        {
            AdjustValueList list = this.DataContext as AdjustValueList;

            list.AppendItem();
        }

        private void deleteClick(object sender, RoutedEventArgs e)
        {
            AdjustValueList list = this.DataContext as AdjustValueList;

            list.RemoveItem();
        }

        /// <summary>
        /// Copies the live flowrate of pump A (index 0) or pump B (index 1) into the selected row's
        /// InitialValue, the measured side of the fit. Pressure channels and an empty selection
        /// change nothing.
        /// </summary>
        private void readClick(object sender, RoutedEventArgs e)
        {
            if (_currentSelectedItem == null)
                return;

            if (signalComboBox.SelectedIndex == 0)
            {
                _currentSelectedItem.InitialValue = _businessA.Flowrate;
            }
            else if (signalComboBox.SelectedIndex == 1)
            {
                if (_businessB != null)
                    _currentSelectedItem.InitialValue = _businessB.Flowrate;
            }
        }

        private void resetClick(object sender, RoutedEventArgs e)
        {
            // a, b and c are the X2, X and constant terms, so 0, 1, 0 writes the curve y = x.
            WriteParam(0, 1, 0);
        }

        private void updateClick(object sender, RoutedEventArgs e)
        {
            // InitialValue rows are the x data and StandardValue rows the y data, paired by
            // position. The order from dimensionUpDown and the interceptCB state go straight to
            // Formula.CalculateFormula.
            int nCount = _adjustValues.AdjustValues.Count;
            double[] dActuals = new double[nCount];
            double[] dStandards = new double[nCount];
            for (int i = 0; i < nCount; i++)
            {
                dActuals[i] = _adjustValues.AdjustValues[i].InitialValue;
                dStandards[i] = _adjustValues.AdjustValues[i].StandardValue;
            }

            double r2 = 0;
            string formula = Formula.CalculateFormula(dActuals, dStandards, nCount, (int)dimensionUpDown.Value.Value, interceptCB.IsChecked.Value, ref r2);

            textR2.Text = r2.ToString("0.0000");
            famulateTB.Text = "y = " + formula;
            // Kept for setClick and replaced only here.
            _formulaStr = formula;
            
        }

        private void ListViewItem_Selected(object sender, RoutedEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;

            if (item != null)
            {
               _currentSelectedItem= item.DataContext as ValueItem;
            }
        }

        private void setClick(object sender, RoutedEventArgs e)
        {
            // Each coefficient is written in the current culture's "0.0000" format, with any sign
            // and any number of integer digits.
            MatchCollection mc = Regex.Matches(_formulaStr, @"(\-?\d+[.,]\d+)");
            double a = 0, b = 0, c = 0;
            int idx = 0;
            // With two numbers, they fill b and c and a stays 0. With three, they fill a, b and c
            // in order; one fills only a, and any beyond the third are ignored. For example,
            // matches 1.2000 and -0.5000 give a = 0, b = 1.2, c = -0.5. Integers without a
            // separator, such as an exponent digit, are not matched.
            if(mc.Count == 2)
                idx = 1;
            foreach (Match match in mc)
            {
                switch (idx)
                {
                    case 0:
                        a = Convert.ToDouble(match.Value);
                        break;
                    case 1:
                        b = Convert.ToDouble(match.Value);
                        break;
                    case 2:
                        c = Convert.ToDouble(match.Value);
                        break;
                }
                idx++;
            }

            WriteParam(a, b, c);
        }

        private void WriteParam(double a, double b, double c)
        {
            string str = string.Empty;
            // Same index mapping as UpdateParameter. With no valid index, nothing is written and
            // the log line carries an empty channel name.
            switch (signalComboBox.SelectedIndex)
            {
                case 0:     //ARate
                    _pumpDriver.SetPARateCL(a, b, c);
                    str = "ARate";
                    break;
                case 1:
                    _pumpDriver.SetPBRateCL(a, b, c);
                    str = "BRate";
                    break;
                case 2:
                    _pumpDriver.SetPAPressCL(a, b, c);
                    str = "APress";
                    break;
                case 3:
                    _pumpDriver.SetPBPressCL(a, b, c);
                    str = "BPress";
                    break;
                case 4:
                    _pumpDriver.SetPCPressCL(a, b, c);
                    str = "CPress";
                    break;
            }
            // The log rounds coefficients to three decimals, so it can differ from the values
            // sent.
            LogManager.Enqueue2SystemLog(LogTypeEnum.BUSINESS, "Pump Flowrate Calibration " + str + ":  a = " + a.ToString("0.000") + " b = " + b.ToString("0.000") + " c = " + c.ToString("0.000"));
        }

        private void CalibrateZeroPress_Click(object sender, RoutedEventArgs e)
        {
            // Only the pressure channels, indices 2 to 4, have a zero calibration. Rate channels
            // fall to default and nothing is sent or logged.
            switch (signalComboBox.SelectedIndex)
            {
                case 2:
                    _pumpDriver.SetPressAZero();
                    LogManager.Enqueue2SystemLog(LogTypeEnum.BUSINESS, "Pump A PressureZero Calibration ");
                    break;
                case 3:
                    _pumpDriver.SetPressBZero();
                    LogManager.Enqueue2SystemLog(LogTypeEnum.BUSINESS, "Pump B PressureZero Calibration ");
                    break;
                case 4:
                    _pumpDriver.SetPressCZero();
                    LogManager.Enqueue2SystemLog(LogTypeEnum.BUSINESS, "Pump C PressureZero Calibration ");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same single read as the worker does, run on the UI thread by the Read Current button; in
        /// simulation, where the worker does not run, it is the only read.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            double ra, rb, rc;
            if (UpdateParameter(signalComboBox.SelectedIndex, out ra, out rb, out rc))
            {
                resetResultTextBox.Text = ra.ToString() + "X2 + " + rb.ToString() + "X + " + rc.ToString();
            }
        }
    }
}
