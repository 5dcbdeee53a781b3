/*
 * Maintenance screen for an autosampler driven by a Leaps device. Each read button awaits a getter
 * on the driver and copies the returned item into text boxes, check boxes and combo boxes. Each
 * write button parses those controls back into an item and sends it. The driver is looked up once
 * when the control loads, and the handlers then use it. Write handlers that parse text catch
 * format, overflow and argument errors and show them in a message box. Tube and carrier positions
 * are a byte on the device and a tray-letter-number label on screen, converted by a matching pair
 * of helpers.
 */
using SolroRel.Command.Business;
using SolroRel.Command;
using SolroRel.Parameter;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GarvodorLeaps;

namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// AutoInjector.xaml 的交互逻辑
    /// </summary>
    public partial class AutoInjector : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded. When it stays null the control is collapsed, so the handlers
        /// assume it is non-null.
        /// </summary>
        private GarvodorLeaps.Leaps _driver;
        private System.ComponentModel.BackgroundWorker _worker = new BackgroundWorker();
        /// <summary>
        /// Holds the value from the last system configuration read. writeSystemConfig_Click sends
        /// it back because the screen has no box for it; rinseVolume below is kept the same way.
        /// </summary>
        private float injectorDuration = 0;
        private ushort rinseVolume = 0;
        /// <summary>
        /// True once either system configuration handler has stored the two cached values. Until
        /// then, a write reads them from the device first.
        /// </summary>
        private bool systemConfigRead = false;
        public AutoInjector()
        {
            InitializeComponent();
        }

        private void clear_Click(object sender, RoutedEventArgs e)
        {
            _driver.ClearAlarms();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Without an autosampler business, or with one whose device is not a Leaps driver,
            // the control is collapsed, so no button handler runs without a driver.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.AutoInjectorBusiness))
            {
                AutoInjectorBusiness b = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.AutoInjectorBusiness] as AutoInjectorBusiness;
                _driver = b.Device as GarvodorLeaps.Leaps;
            }
            if (_driver == null)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            // Attached only after a driver was found, so toggling the box just enables or disables
            // the valve status fields.
            onlyTargetPos.Checked += new RoutedEventHandler(CheckBox_Checked);
            onlyTargetPos.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
        }

        #region read and write

        private async void readInject_Click(object sender, RoutedEventArgs e)
        {
            InjectItem inject = await _driver.GetInject();
            if (inject == null)
                return;
            actionTb.Text = inject.Action.ToString();
            // The tube number byte is shown as a label such as P1-A-1; see Byte2StrName.
            tubeNoTb.Text = Byte2StrName(inject.TubeNo);
            procedure.Text = inject.Procedure.ToString();
        }

        private void writeInject_Click(object sender, RoutedEventArgs e)
        {
            // Text that is empty or names no enum member is reported and nothing is sent.
            try
            {
                Inject();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }

        private void Inject()
        {
            // Enum.Parse throws on text that is not an enum member name or number. The click
            // handlers that call this report it.
            InjectAction action = (InjectAction)Enum.Parse(typeof(InjectAction), actionTb.Text);
            Procedure procedureValue = (Procedure)Enum.Parse(typeof(Procedure), procedure.Text);
            // The tube label goes through StrName2Byte. A label with fewer than three
            // dash-separated parts becomes 0xff and is sent as it is.
            _driver.SetInject(new InjectItem()
            {
                Action = action,
                TubeNo = StrName2Byte(tubeNoTb.Text),
                Procedure = procedureValue
            });
        }
        
        private async void readWash_Click(object sender, RoutedEventArgs e)
        {
            WashItem wash = await _driver.GetWash();
            if (wash == null)
                return;
            washActionTb.Text = wash.WashAction.ToString();
            washTimesTb.Text = wash.TargetTimes.ToString();
            currentTimesTb.Text = wash.CurrentTimes.ToString();
            intervalTb.Text = wash.Interval.ToString();
        }

        private void writeWash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WashAction washAction = (WashAction)Enum.Parse(typeof(WashAction), washActionTb.Text);
                // Both counts must fit a byte (0 to 255) and the interval a ushort (0 to 65535).
                // Larger or negative text throws OverflowException and reaches the message box
                // below before anything is sent.
                _driver.SetWash(new WashItem()
                {
                    WashAction = washAction,
                    TargetTimes = Convert.ToByte(washTimesTb.Text),
                    CurrentTimes = Convert.ToByte(currentTimesTb.Text),
                    Interval = Convert.ToUInt16(intervalTb.Text)
                });
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }

        private void moveOut_Click(object sender, RoutedEventArgs e)
        {
        }

        private void replaceNeedle_Click(object sender, RoutedEventArgs e)
        {
            // Each device step runs only after the prompt before it returns OK. The order is trays
            // out, then ReplaceNeedle, then the needle swap, then ResetDevice, then trays back in.
            if (MessageBox.Show("请手动将左右样品盘取出。完成后点击确定。", "提示信息", MessageBoxButton.OK) != MessageBoxResult.OK)
                return;
            _driver.ReplaceNeedle();
            if (MessageBox.Show("设备已就绪，请更换进样针。完成后点击确认。", "提示信息", MessageBoxButton.OK) != MessageBoxResult.OK)
                return;
            _driver.ResetDevice();

            if (MessageBox.Show("更换完成。请将样品盘放回。", "提示信息", MessageBoxButton.OK) != MessageBoxResult.OK)
                return;
        }
        
        private async void readInjectValve_Click(object sender, RoutedEventArgs e)
        {
            MotorStateItem injectValve = await _driver.GetInjectValveParam();
            if (injectValve == null)
                return;
            // The two radio buttons mirror RunState, so exactly one is checked after a successful
            // read.
            injectValveRunStatusStart.IsChecked = injectValve.RunState;
            injectValveRunStatusStop.IsChecked = !injectValve.RunState;
            directTb.Text = injectValve.Direction.ToString();
            currentPosTb.Text = injectValve.CurrentPos.ToString();
            targetPosTb.Text = injectValve.TargetPos.ToString();
            sensorStatusTb.Text = injectValve.SensorStatus.ToString();
        }

        private void writeInjectValve_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MotorPos targetPos = (MotorPos)Enum.Parse(typeof(MotorPos), targetPosTb.Text);
                // Only the target position comes from the screen; the remaining arguments are
                // fixed in this call.
                _driver.SetInjectValve(targetPos, 0, 1, 2, false, false);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }

        private async void readLight_Click(object sender, RoutedEventArgs e)
        {
            byte v = await _driver.GetLight();
            lightPower.Text = v.ToString();
        }

        private void writeLight_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Light power must be 0 to 255. Text outside that range throws OverflowException,
                // which is reported.
                _driver.SetLight(Convert.ToByte(lightPower.Text));
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }

        private void readMotorY_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void writeMotorY_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MethodConfigItem t = new MethodConfigItem();
        }

        private async void readMethodConfig_Click(object sender, RoutedEventArgs e)
        {

            MethodConfigItem item = await _driver.GetMethodConfig();
            if (item == null)
                return;

            // Enum values are shown by member name, which is the form SetMethodConfig parses back
            // with Enum.Parse.
            injectModeCB.Text = item.InjectionMode.ToString();
            injectVolumeTB.Text = item.InjectionVolume.ToString();
            carrierPosTB.Text = Byte2StrName(item.CarrierFluidPosition);
            rinseVolumeTB.Text = item.RinseVolume.ToString();
            cutFromAirCB.IsChecked = item.CutFromAir;
            emptyPosTB.IsChecked = item.SkipEmpty;
            injectPumpSpeedCB.Text = item.InjectionPumpSpeed.ToString();
            washTypeCB.Text = item.WashMode.ToString();
            washTimesTB2.Text = item.WashTimes.ToString();
            needHeightTB.Text = item.NeedleHeight.ToString();
            offlineSecond.Text = item.LoopOfflineTime.ToString();
        }

        private void SetMethodConfig()
        {
            // Every field is parsed before the driver call, so a bad box throws out of this method
            // with nothing sent. The callers catch the error.
            MethodConfigItem t = new MethodConfigItem();

            t.InjectionMode = (InjectionMode)Enum.Parse(typeof(InjectionMode), injectModeCB.Text);
            t.InjectionVolume = Convert.ToSingle(injectVolumeTB.Text);
            t.CarrierFluidPosition = StrName2Byte(carrierPosTB.Text);
            t.RinseVolume = Convert.ToUInt16(rinseVolumeTB.Text);
            t.CutFromAir = cutFromAirCB.IsChecked.Value;
            t.SkipEmpty = emptyPosTB.IsChecked.Value;
            t.InjectionPumpSpeed = (InjectionPumpSpeed)Enum.Parse(typeof(InjectionPumpSpeed), injectPumpSpeedCB.Text);
            t.WashMode = (WashType)Enum.Parse(typeof(WashType), washTypeCB.Text);
            t.WashTimes = Convert.ToByte(washTimesTB2.Text);
            t.NeedleHeight = Convert.ToSingle(needHeightTB.Text);
            t.LoopOfflineTime = Convert.ToUInt16(offlineSecond.Text);
            _driver.SetMethodConfig(t);
        }

        /// <summary>
        /// Maps a byte to a label. Values of 128 and up belong to tray P2 after subtracting 128.
        /// The quotient by 9 picks a letter counting from A, and the remainder plus one gives 1 to
        /// 9. Example: 130 becomes P2-, then 2 / 9 = 0 gives A and 2 % 9 + 1 = 3, so the label is
        /// P2-A-3.
        /// </summary>
        private string Byte2StrName(byte tubeNo)
        {
            string result = "P1-";
            if (tubeNo >= 128)
            {
                result = "P2-";
                tubeNo -= 128;
            }
            result += Convert.ToChar(65 + tubeNo / 9).ToString();
            result += "-" + (tubeNo % 9 + 1);
            return result;
        }
        /// <summary>
        /// Inverse of Byte2StrName, reading only the first character of the second and third parts.
        /// Example: P2-A-3 splits into three parts; the first ends in 2, so b = 128. A adds (65 -
        /// 65) * 9 = 0 and 3 adds 2, giving 130. A letter before A or a digit 0 makes Convert throw
        /// OverflowException, and a non-digit throws FormatException.
        /// </summary>
        private byte StrName2Byte(string name)
        {
            byte b = 0;
            string[] s = name.Split('-');
            if (s.Length < 3)
            {
                return 0xff; //fault
            }
            // Any first part ending in 2 selects the second tray; anything else counts as P1.
            if (s[0].EndsWith("2")) b += 128;
            b += Convert.ToByte((s[1][0] - 65) * 9);
            b += Convert.ToByte(Convert.ToInt32(s[2][0].ToString()) - 1);

            return b;
        }

        private void SetMethodConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetMethodConfig();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }

        }

        private void start_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The method configuration is sent before the inject command. If the inject fields
                // then fail to parse, the configuration has already been written.
                SetMethodConfig();
                Inject();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }


        #endregion


        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // With only the target position wanted, the status fields are disabled, leaving the
            // target position box enabled.
            injectValveRunStatusStart.IsEnabled = false;
            injectValveRunStatusStop.IsEnabled = false;
            directTb.IsEnabled = false;
            currentPosTb.IsEnabled = false;
            sensorStatusTb.IsEnabled = false;
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            injectValveRunStatusStart.IsEnabled = true;
            injectValveRunStatusStop.IsEnabled = true;
            directTb.IsEnabled = true;
            currentPosTb.IsEnabled = true;
            sensorStatusTb.IsEnabled = true;
        }

        private void rackOut_Click(object sender, RoutedEventArgs e)
        {
            _driver.RackMoveOut();   
        }

        private void rackIn_Click(object sender, RoutedEventArgs e)
        {
            _driver.RackMoveIn();
        }

        private void selectInjectTubeNo_Click(object sender, RoutedEventArgs e)
        {
            // The picker opens on the current label and replaces it only when the dialog returns
            // true.
            LoadNumberView numberView = new LoadNumberView(tubeNoTb.Text);
            if (numberView.ShowDialog().Value)
            {
                tubeNoTb.Text = numberView.SelectedNumber;
            }
        }

        private void selectFulterTubeNo_Click(object sender, RoutedEventArgs e)
        {
            LoadNumberView numberView = new LoadNumberView(carrierPosTB.Text);
            if (numberView.ShowDialog().Value)
            {
                carrierPosTB.Text = numberView.SelectedNumber;
            }
        }

        private void writeRack_Click(object sender, RoutedEventArgs e)
        {
            UserConfig uc = new UserConfig();
            // ActiveIndex flags the rack part of the user configuration. The rack types are the
            // combo box positions cast to byte.
            uc.ActiveIndex = (byte)BitActive.BIT_RACK;
            uc.LeftRackType = (byte)leftRackCb.SelectedIndex;
            uc.RightRackType = (byte)rightRackCb.SelectedIndex;
            _driver.SetUserConfig(uc);
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private async void readRack_Click(object sender, RoutedEventArgs e)
        {
            UserConfig userConfig = await _driver.GetUserConfig();
            if (userConfig == null)
                return;
            logger.Info("Left:" + userConfig.LeftRackType + ",Right:" + userConfig.RightRackType);
            // A rack type without a matching combo entry clears the selection rather than picking
            // one.
            if (userConfig.LeftRackType < leftRackCb.Items.Count)
                leftRackCb.SelectedIndex = userConfig.LeftRackType;
            else
                leftRackCb.SelectedIndex = -1;
            if (userConfig.RightRackType < rightRackCb.Items.Count)
                rightRackCb.SelectedIndex = userConfig.RightRackType;
            else
                rightRackCb.SelectedIndex = -1;
        }

        private async void writeSystemConfig_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemConfig sysConfig = new SystemConfig();
                sysConfig.LoopVolume = Convert.ToUInt16(loopVolume.Text);
                sysConfig.BufferVolume = Convert.ToUInt16(bufferVolume.Text);
                // RinseVolume and InjectorDuration have no text box on this screen. They are written
                // back from the values cached by the last read. If no read has happened since the
                // control was created, they are read from the device first.
                if (!systemConfigRead)
                {
                    // If this read returns null, nothing is written and the cache stays unset.
                    SystemConfig current = await _driver.GetSystemConfig();
                    if (current == null)
                        return;
                    injectorDuration = current.InjectorDuration;
                    rinseVolume = current.RinseVolume;
                    systemConfigRead = true;
                }
                sysConfig.RinseVolume = rinseVolume;
                sysConfig.NeedleVolume = Convert.ToUInt16(needleVolume.Text);
                sysConfig.InjectorVolume = Convert.ToUInt16(injectorVolume.Text);
                sysConfig.CleanVolume = Convert.ToUInt16(cleanVolume.Text);
                sysConfig.NeedleHeight = Convert.ToSingle(needleHeight.Text);
                sysConfig.InjectorDuration = injectorDuration;
                sysConfig.LoopDelayTime = Convert.ToUInt16(loopDelay.Text);
                sysConfig.AfterRinseDelayTime = Convert.ToUInt16(rinseDelay.Text);
                _driver.SetSystemConfig(sysConfig);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "提示信息");
            }
        }

        private async void readSystemConfig_Click(object sender, RoutedEventArgs e)
        {
            SystemConfig sysConfig = await _driver.GetSystemConfig();
            if (sysConfig == null)
                return;
            // Stored for the next write, which has no boxes for these two values.
            injectorDuration = sysConfig.InjectorDuration;
            rinseVolume = sysConfig.RinseVolume;
            systemConfigRead = true;
            loopVolume.Text = sysConfig.LoopVolume.ToString();
            bufferVolume.Text = sysConfig.BufferVolume.ToString();
            needleVolume.Text = sysConfig.NeedleVolume.ToString();
            injectorVolume.Text = sysConfig.InjectorVolume.ToString();
            cleanVolume.Text = sysConfig.CleanVolume.ToString();
            needleHeight.Text = sysConfig.NeedleHeight.ToString();
            loopDelay.Text = sysConfig.LoopDelayTime.ToString();
            rinseDelay.Text = sysConfig.AfterRinseDelayTime.ToString();
        }
    }
}
