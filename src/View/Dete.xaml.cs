/*
 * Shows live detector readings for the X-ray sensor role and reads the detector life time on
 * request. The constructor takes the driver from the registered business and starts a background
 * loop that refreshes the energy and absorber boxes about once a second through the UI dispatcher.
 * Without a driver the control is hidden and no loop starts; otherwise the loop runs until
 * StopWorker is called.
 */
using SolroRel.Command.Business;
using SolroRel.Parameter;
using ISIDef;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// Dete.xaml 的交互逻辑
    /// </summary>
    public partial class Dete : UserControl
    {
        private ISIDef.ISIDef _deteDriver;
        private DeteBusiness _deteBusiness;

        private BackgroundWorker _worker = new BackgroundWorker();

        public Dete()
        {
            InitializeComponent();
            if (Command.SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.SENSOR_XRAY))
            {
                _deteBusiness = Command.SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.SENSOR_XRAY] as DeteBusiness;
                _deteDriver = _deteBusiness.Device as ISIDef.ISIDef;

            }
            if (_deteDriver == null)
            {
                // Hidden rather than Collapsed, so the control still keeps its layout space.
                this.Visibility = Visibility.Hidden;
            }
            else
            {
                _worker.WorkerSupportsCancellation = true;
                _worker.DoWork += _worker_DoWork;
                _worker.RunWorkerAsync();
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!_worker.CancellationPending)
            {
                // The text boxes belong to the UI thread, so updates are marshalled there, and
                // Invoke blocks the worker until they finish.
                this.Dispatcher.Invoke(new Action(() =>
                 {
                     TBSampleEn.Text = _deteDriver.SampleEng.ToString("0.000");
                     TBRefEn.Text = _deteDriver.ReferenceEng.ToString("0.000");
                     TBAbsorber.Text = Convert.ToSingle(Sensor.GlobalSensorData.SignalValueDic[SignalEnum.SENSOR_A_FILTER_POS].Value).ToString("0.000");
                 }));
                // Cancellation is checked only between passes, so the loop can run about one more
                // second after StopWorker.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Used to end the refresh thread.
        /// </summary>
        public void StopWorker()
        {
            // IsBusy is false when no driver was found and the loop never started.
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }

        private void read_Click(object sender, RoutedEventArgs e)
        {

            SolroRel.Driver.Core.Interface.IndexAndLifeTime indexAndLifeTime = this._deteDriver.ReadIndexAndLifeTime();
            // When the driver returns null, the life-time box keeps its previous text.
            if (indexAndLifeTime == null)
            {
                return;
            }
            TBLife.Text = indexAndLifeTime.LifeTime.ToString();
            
        }
    }
}
