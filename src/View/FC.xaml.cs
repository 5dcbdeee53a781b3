/*
 * Maintenance panel for a fraction collector. At construction it looks up the FC business object
 * and its ISIFC driver, then hides itself or the unused rack controls depending on what it finds,
 * and loads the rack layout into combo boxes and a TubeViewModel. A BackgroundWorker then polls
 * the collector's current tube coordinates every half second and pushes them to the sliders and
 * text boxes through the Dispatcher. Button handlers send jog, valve, waste, home, speed,
 * temperature, AC and calibration commands to the business object or driver. A rack style change
 * goes from combo index to RackTypeEnum, then to the driver, and back to the grid layout through
 * RefreshRackDisplay. Layouts with two or fewer racks use the device X/Y axes directly, larger
 * layouts swap and negate them, and each jog handler and the polling loop apply the same mapping.
 */
using SolroRel.Command;
using SolroRel.Command.Business;
using SolroRel.Command.Concrete;
using SolroRel.Configuration;
using SolroRel.Log;
using SolroRel.Maintenance.ViewModel;
using SolroRel.Parameter;
using SolroRel.Sensor;
using ISIFC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using SolroRel.Command.Base;
using SolroRel.Common;
namespace SolroRel.Maintenance.View
{
    /// <summary>
    /// Interaction logic for FC.xaml
    /// </summary>
    public partial class FC : UserControl
    {
        #region Field
        /// <summary>
        /// Holds the per-rack tube grids that are bound as DataContext. It must exist before
        /// RefreshRackDisplay runs, because the rack setters passed there are its methods.
        /// </summary>
        private TubeViewModel _tubeViewModel;
        /// <summary>
        /// Set only when the FC business object exists and its Device is an ISIFC driver. When it
        /// is non-null, _fcBusiness is non-null too, so handlers that test only this field can
        /// still read OriginalRackCount.
        /// </summary>
        private ISIFC.ISIFC _collectorDriver = null;
        /// <summary>
        /// Stays null when the system has no FC role. The panel then stays visible, but each
        /// handler returns before reaching the device.
        /// </summary>
        private ISIFcBusiness _fcBusiness = null;
        private BackgroundWorker _worker = new BackgroundWorker(); //for refresh tube location.
        /// <summary>
        /// Records the last valve state commanded from this panel.
        /// </summary>
        private OnOffStateEnum _previousState = OnOffStateEnum.Off;
        /// <summary>
        /// Id of the tube last chosen in a rack list. It is written before the driver is asked to
        /// move and stays empty until a tube is chosen.
        /// </summary>
        public String SelectTubeIndex = String.Empty;
        /// <summary>
        /// Rack type for each slot 1–12 as read from the business object. Only slots 1, 2, 5, 6 and
        /// 9 are shown in the five rack combo boxes and sent back to the driver.
        /// </summary>
        private Dictionary<int, RackTypeEnum> _rackTypes = new Dictionary<int, RackTypeEnum>();
        #endregion
        public FC()
        {
            InitializeComponent();
            // Default slider ranges for the larger layout. The 150000 is the same constant the
            // polling loop subtracts TubePosX from.
            sliderX.Maximum = 200000;
            sliderY.Maximum = 150000;

            //Check if this system support FractionCollectorDriver.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.FC))
            {
                // The role may be registered with another type, in which case the as-cast yields
                // null and the panel is collapsed.
                _fcBusiness = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.FC] as ISIFcBusiness;
                if (_fcBusiness == null)
                {
                    this.Visibility = Visibility.Collapsed; return;
                }
                else
                {
                    // A business object whose Device is not an ISIFC driver also collapses the
                    // panel.
                    _collectorDriver = _fcBusiness.Device as ISIFC.ISIFC;
                    if (_collectorDriver == null)
                    {
                        this.Visibility = Visibility.Collapsed; return;
                    }
                }
            }
            else
            {
                // No FC role: the panel stays visible but is not initialised, both fields stay
                // null and no worker is started.
                return;
            }
            // Two-rack layout: the rack 3–5 controls are hidden, and sliderY shrinks to 99999 to
            // match the 99999 - TubePosY inversion in the polling loop.
            if (_fcBusiness.OriginalRackCount <= 2)
            {
                sliderY.Maximum = 99999;
                rack3Style.Visibility = rack3TypeLabel.Visibility = Visibility.Collapsed;
                rack4Style.Visibility = rack4TypeLabel.Visibility = Visibility.Collapsed;
                rack5Style.Visibility = rack5TypeLabel.Visibility = Visibility.Collapsed;
                rack30.Visibility = Visibility.Collapsed;
                rack40.Visibility = Visibility.Collapsed;
                rack50.Visibility = Visibility.Collapsed;
                p30Border.Visibility = Visibility.Collapsed;
                p40Border.Visibility = Visibility.Collapsed;
                p50Border.Visibility = Visibility.Collapsed;
            }
            // Temperature controls are shown only when CollectionParam enables them, and the
            // polling loop checks the same flag before reading temperatures.
            if (CollectionParam.SupportTempControl)
                tempCtrl.Visibility = Visibility.Visible;
            else
                tempCtrl.Visibility = Visibility.Collapsed;
            // Reads all twelve slots, so GetRackItem must return an item for every index from 1 to
            // 12.
            for (int i = 1; i <= 12; i++)
            {
                _rackTypes.Add(i, _fcBusiness.GetRackItem(i).RackType);
            }
            // The combo boxes map to slots 1, 2, 5, 6 and 9, the same slots rackStyleSet_Click
            // writes. Their SelectedIndex must be set before RefreshRackDisplay reads it.
            InitComboBoxByRacktype(_rackTypes[1], rack1Style);
            InitComboBoxByRacktype(_rackTypes[2], rack2Style);
            InitComboBoxByRacktype(_rackTypes[5], rack3Style);
            InitComboBoxByRacktype(_rackTypes[6], rack4Style);
            InitComboBoxByRacktype(_rackTypes[9], rack5Style);
            // Created only after the combos are set and before RefreshRackDisplay, which calls its
            // UpdateRack methods.
            _tubeViewModel = new TubeViewModel();
            RefreshRackDisplay();

            this.DataContext = _tubeViewModel;
            // In simulation the polling worker is never started, so no device coordinates are
            // read.
            if (SystemParam.RunType == RunTypeEnum.SIMULATION) return;
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            // Cancellation support is enabled before the start, since StopWorker and StopFCThread
            // stop the loop through CancelAsync.
            _worker.WorkerSupportsCancellation = true;
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Refresh Rack display according to current RackType.
        /// </summary>
        /// <returns></returns>
        private int RefreshRackDisplay()
        {
            // Header numbers run 1, 2, 3 and so on, but a style-5 rack (12 by 8 grid) advances the
            // count by three instead of one, so later headers skip. With rack 1 at style 5 and the
            // rest at style 0, the headers are 1, 4, 5, 6, 7. With racks 1 and 3 at style 5, rack
            // 2 gets 4, rack 3 gets 5, rack 4 gets 8 and rack 5 gets 9.
            int index = 1;
            //Rack 1
            SetRackParam(_tubeViewModel.UpdateRack1, rack1Style.SelectedIndex, index.ToString());
            if (rack1Style.SelectedIndex == 5) index += 3;
            else index++;
            // Each p-label shows the number of the rack that follows it, as a circled digit.
            p20Label.Content = ConvertNum2Str(index);
            //Rack 2
            SetRackParam(_tubeViewModel.UpdateRack2, rack2Style.SelectedIndex, index.ToString());
            // Two-rack layouts stop here, and the return value is rack 2's header number.
            if (_fcBusiness.OriginalRackCount <= 2) return index;
            // The jump of three applies only when the previous rack is not itself style 5. Two
            // adjacent style-5 racks therefore produce only one jump of three.
            if (rack1Style.SelectedIndex != 5 && rack2Style.SelectedIndex == 5) index += 3;
            else index++;
            p30Label.Content = ConvertNum2Str(index);
            //Rack 3
            SetRackParam(_tubeViewModel.UpdateRack3, rack3Style.SelectedIndex, index.ToString());
            if (rack2Style.SelectedIndex != 5 && rack3Style.SelectedIndex == 5) index += 3;
            else index++;
            p40Label.Content = ConvertNum2Str(index);
            //Rack 4
            SetRackParam(_tubeViewModel.UpdateRack4, rack4Style.SelectedIndex, index.ToString());
            if (rack3Style.SelectedIndex != 5 && rack4Style.SelectedIndex == 5) index += 3;
            else index++;
            // When racks 1 and 3 are both style 5, rack 5's header is pinned to 9 whatever the
            // increments above gave.
            if (rack1Style.SelectedIndex == 5 && rack3Style.SelectedIndex == 5) index = 9;
            p50Label.Content = ConvertNum2Str(index);
            //Rack 5
            SetRackParam(_tubeViewModel.UpdateRack5, rack5Style.SelectedIndex, index.ToString());
            // Returns the last header number assigned, which here is rack 5's.
            return index;

        }

        /// <summary>
        /// Change number to string for rack header display.
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string ConvertNum2Str(int num)
        {
            // Maps 1–12 to circled-digit glyphs. Any other value, such as 0 or 13, yields an empty
            // label.
            switch (num)
            {
                case 1: return "①";
                case 2: return "②";
                case 3: return "③";
                case 4: return "④";
                case 5: return "⑤";
                case 6: return "⑥";
                case 7: return "⑦";
                case 8: return "⑧";
                case 9: return "⑨";
                case 10: return "⑩";
                case 11: return "⑪";
                case 12: return "⑫";
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Select the combo item matching the rack type.
        /// </summary>
        /// <param name="rackType"></param>
        /// <param name="combo"></param>
        private void InitComboBoxByRacktype(RackTypeEnum rackType, ComboBox combo)
        {
            // Inverse of GetRackType. Index 1 is never selected here, since GetRackType maps it to
            // Rack12_10 like index 0. Types with no branch, such as NoRack or UnKnown, leave the
            // combo's current selection unchanged.
            if (rackType == RackTypeEnum.Rack12_10)
                combo.SelectedIndex = 0;
            else
                if (rackType == RackTypeEnum.Rack12_15)
                    combo.SelectedIndex = 2;
                else
                    if (rackType == RackTypeEnum.Rack15_12)
                        combo.SelectedIndex = 3;
                    else
                        if (rackType == RackTypeEnum.Rack12_12)
                            combo.SelectedIndex = 4;
                        else
                            if (rackType == RackTypeEnum.Rack15_15)
                                combo.SelectedIndex = 5;
                            else
                                if (rackType == RackTypeEnum.Rack12_07)
                                    combo.SelectedIndex = 6;
                                else
                                    if (rackType == RackTypeEnum.Rack10_07)
                                        combo.SelectedIndex = 7;
        }

        /// <summary>
        /// Constant refresh FC state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_fcBusiness == null) return;
            if (CollectionParam.SupportTempControl)
            {
                double setTemp;
                // The target temperature is read once at start-up and marshalled to the UI thread.
                // A failed read leaves targetSet unchanged.
                if (_collectorDriver.GetACTargetTemp(out setTemp))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        targetSet.Value = setTemp;
                    });
                }
            }
            // Loops until CancelAsync is requested. The flag is checked once per pass, so stopping
            // takes up to about half a second plus one UI update.
            while (!_worker.CancellationPending)
            {
                // Invoke blocks the worker until the UI thread has applied the values, so at most
                // one update is pending at a time.
                this.Dispatcher.Invoke(() =>
                {
                    // The axis mapping must match the jog handlers. With two racks, sliderX shows
                    // TubePosX and sliderY is inverted as 99999 - TubePosY, so Y = 20000 puts the
                    // thumb at 79999.
                    if (_fcBusiness.OriginalRackCount <= 2)
                    {
                        sliderX.Value = _fcBusiness.CurrentTube.TubePosX;
                        columnBar.Text = _fcBusiness.CurrentTube.TubePosX.ToString();
                        sliderY.Value = (99999 - _fcBusiness.CurrentTube.TubePosY);
                        rowBar.Text = _fcBusiness.CurrentTube.TubePosY.ToString();
                    }
                    else
                    {
                        // With more racks the axes are swapped: sliderX shows -TubePosY and
                        // sliderY is 150000 - TubePosX, so X = 50000 gives 100000. The text boxes
                        // show the raw device values.
                        sliderX.Value = -_fcBusiness.CurrentTube.TubePosY;
                        columnBar.Text = _fcBusiness.CurrentTube.TubePosY.ToString();
                        sliderY.Value = (150000 - _fcBusiness.CurrentTube.TubePosX);
                        rowBar.Text = _fcBusiness.CurrentTube.TubePosX.ToString();
                    }
                    // The current AC temperature comes from the shared sensor dictionary rather
                    // than the driver, so its FC_TempACCurrent entry must exist when temperature
                    // control is enabled.
                    if (CollectionParam.SupportTempControl)
                        currentGet.Value = (double)GlobalSensorData.SignalValueDic[SignalEnum.FC_TempACCurrent].Value;
                });
                // Polling interval between UI refreshes.
                Thread.Sleep(500);
            }

        }

        /// <summary>
        /// Used to end the thread.
        /// </summary>
        public void StopWorker()
        {
            // Cancellation is requested only while the worker runs, so calling this after the loop
            // has ended does nothing.
            if (_worker.IsBusy)
                _worker.CancelAsync();
        }


        /// <summary>
        /// Move to waste position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Waste_Click(object sender, RoutedEventArgs e)
        {
            if (_fcBusiness == null) return;
            // Waste, Next and Home go through the business object rather than the driver. The new
            // position appears on the next poll.
            _fcBusiness.GoWaste();
        }

        /// <summary>
        /// Move to next tube.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            if (_fcBusiness == null) return;
            _fcBusiness.NextTube();
        }


        /// <summary>
        /// Set switch valve.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FracValve_Collection_Click(object sender, RoutedEventArgs e)
        {
            if (_fcBusiness == null) return;
            // The Collection button sends On and the Waste button sends Off, and the chosen state
            // is kept in _previousState.
            _fcBusiness.SetValve(OnOffStateEnum.On);
            _previousState = OnOffStateEnum.On;
        }

        /// <summary>
        /// Set switch valve.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FracValve_Waste_Click(object sender, RoutedEventArgs e)
        {
            if (_fcBusiness == null) return;
            _fcBusiness.SetValve(OnOffStateEnum.Off);
            _previousState = OnOffStateEnum.Off;
        }

        /// <summary>
        /// Move to initial position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Home_Click(object sender, RoutedEventArgs e)
        {
            if (_fcBusiness == null) return;
            _fcBusiness.GoHome();
        }


        /// <summary>
        /// Axis:Vertical. Step size of vertical is negative as current rack style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerticalSub_Click(object sender, RoutedEventArgs e)
        {
            // The click is ignored when stepSize does not parse as an integer. With two racks a
            // vertical move uses SetMotorST's second argument, and with more racks its first,
            // matching the axis swap in the polling loop.
            if (_collectorDriver == null || !int.TryParse(stepSize.Text, out int step)) return;
            var stepY = -step;
            if (_fcBusiness.OriginalRackCount <= 2)
                _collectorDriver.SetMotorST(0, stepY);
            else
                _collectorDriver.SetMotorST(stepY, 0);
        }

        /// <summary>
        /// Axis:Vertical. Step size of vertical is positive as current rack style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerticalAdd_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null || !int.TryParse(stepSize.Text, out int step)) return;
            var stepY = step;
            if (_fcBusiness.OriginalRackCount <= 2)
                _collectorDriver.SetMotorST(0, stepY);
            else
                _collectorDriver.SetMotorST(stepY, 0);
        }

        /// <summary>
        /// Axis:Horizontal. Step size of horizontal is positive as current rack style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HorizontalAdd_Click(object sender, RoutedEventArgs e)
        {
            // On the larger layout a horizontal jog goes to the second argument with its sign
            // flipped, mirroring sliderX = -TubePosY. A step of 100 sends (0, -100) here and (0,
            // 100) from HorizontalSub.
            if (_collectorDriver == null || !int.TryParse(stepSize.Text, out int step)) return;
            var stepX = step;
            if (_fcBusiness.OriginalRackCount <= 2)
                _collectorDriver.SetMotorST(stepX, 0);
            else
                _collectorDriver.SetMotorST(0, -stepX);
        }

        /// <summary>
        /// Axis:Horizontal. Step size of horizontal is negative as current rack style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HorizontalSub_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null || !int.TryParse(stepSize.Text, out int step)) return;
            // On a two-rack layout a step of 100 sends (-100, 0).
            var stepX = -step;
            if (_fcBusiness.OriginalRackCount <= 2)
                _collectorDriver.SetMotorST(stepX, 0);
            else
                _collectorDriver.SetMotorST(0, -stepX);
        }


        /// <summary>
        /// Used to end refresh thread.
        /// </summary>
        public void StopFCThread()
        {
            // Unlike StopWorker, this requests cancellation without checking IsBusy.
            _worker.CancelAsync();
        }


        /// <summary>
        /// Set the speed of FC move.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrSet_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // The combo's SelectedIndex is the speed code sent to the driver. The log line records
            // SelectedValue and is written only when the driver reports success.
            if (_collectorDriver.SetMotorFr(speedCtrl.SelectedIndex))
            {
                LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Set Frac Move Speed:" + speedCtrl.SelectedValue);
            }
        }
        /// <summary>
        /// Set slider value as the tube user selected.
        /// </summary>
        /// <param name="rack"></param>
        private void SetTubePosById(ListBox rack)
        {
            if (_collectorDriver == null) return;
            // Double-clicks with no selection, or with an item that is not a TubeIdModel, are
            // ignored.
            if (rack.SelectedItem == null) return;
            TubeIdModel tube = rack.SelectedItem as TubeIdModel;
            if (tube == null) return;
            // The Id is recorded before the move, even if the driver call then returns false.
            SelectTubeIndex = tube.Id;
            // Id layout: an integer from position 0, the character at position 1 passed as-is, and
            // a two-digit integer from positions 2–3. For example, "1A05" calls SetTubePos(1, 'A',
            // 5). Ids shorter than four characters or with non-numeric parts throw from Substring
            // or Convert.ToInt32.
            _collectorDriver.SetTubePos(System.Convert.ToInt32(tube.Id.Substring(0, 1)),
                tube.Id[1], System.Convert.ToInt32(tube.Id.Substring(2, 2)));
        }

        /// <summary>
        /// Get the rack type from current style.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private RackTypeEnum GetRackType(int index)
        {
            // Converts a combo index to a rack type. Indexes 0 and 1 both give Rack12_10, and
            // anything outside 0–7, such as -1 with no selection, gives UnKnown.
            switch (index)
            {
                case 0:
                case 1:
                    return RackTypeEnum.Rack12_10;
                case 2:
                    return RackTypeEnum.Rack12_15;
                case 3:
                    return RackTypeEnum.Rack15_12;
                case 4:
                    return RackTypeEnum.Rack12_12;
                case 5:
                    return RackTypeEnum.Rack15_15;
                case 6:
                    return RackTypeEnum.Rack12_07;
                case 7:
                    return RackTypeEnum.Rack10_07;
                default:
                    return RackTypeEnum.UnKnown;
            }
        }

        /// <summary>
        /// Build the view model using specific rack style.
        /// </summary>
        /// <param name="setter"></param>
        /// <param name="index"></param>
        /// <param name="header"></param>
        private void SetRackParam(RackSetter setter, int index, string header)
        {
            // Converts a combo index to the grid size passed to the view model's rack setter as
            // (row, column). Index 2, for example, builds 15 by 6 with the given header.
            // Out-of-range indexes leave that rack's grid as it was.
            switch (index)
            {
                case 0:
                case 1: setter(10, 10, header); return;
                case 2: setter(15, 6, header); return;
                case 3: setter(12, 5, header); return;
                case 4: setter(7, 3, header); return;
                case 5: setter(12, 8, header); return;
                case 6: setter(15, 3, header); return;
                case 7: setter(10, 4, header); return;
                default: return;
            }
        }

        /// <summary>
        /// Set the FC rack style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rackStyleSet_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // Slots 5, 6 and 9 are reset to NoRack first, so the two-rack branch never keeps older
            // types for them. Larger layouts overwrite them from racks 3–5.
            _rackTypes[1] = GetRackType(rack1Style.SelectedIndex);
            _rackTypes[2] = GetRackType(rack2Style.SelectedIndex);
            _rackTypes[5] = RackTypeEnum.NoRack;
            _rackTypes[6] = RackTypeEnum.NoRack;
            _rackTypes[9] = RackTypeEnum.NoRack;
            if (_fcBusiness.OriginalRackCount > 2)
            {
                // The array sent below follows slot order 1, 2, 5, 6, 9, which must match combo
                // order rack1 to rack5.
                _rackTypes[5] = GetRackType(rack3Style.SelectedIndex);
                _rackTypes[6] = GetRackType(rack4Style.SelectedIndex);
                _rackTypes[9] = GetRackType(rack5Style.SelectedIndex);


                //Update
                if (_collectorDriver.SetRacksType(new RackTypeEnum[] { _rackTypes[1], _rackTypes[2], _rackTypes[5], _rackTypes[6], _rackTypes[9] }))
                {
                    // Runs only when SetRacksType succeeds. After a rejected change the old grids
                    // stay on screen, while _rackTypes already holds the new values.
                    RefreshRackDisplay();
                    LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Fc:RacksType " + _rackTypes[1] + "," +
                    _rackTypes[2] + "," + _rackTypes[5] + "," + _rackTypes[6] +"," + _rackTypes[9]);
                }
            }
            else
            {
                // Two-rack layouts send only slots 1 and 2.
                if (_collectorDriver.SetRacksType(new RackTypeEnum[] { _rackTypes[1], _rackTypes[2] }))
                {
                    RefreshRackDisplay();
                    LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Fc:RacksType " + _rackTypes[1] + "," + _rackTypes[2]);
                }
            }
        }

        /// <summary>
        /// Calibrate waste position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WasteSet_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // FCDiagonal's argument pair selects the calibration point: (0, 0) for waste, (1, 0)
            // P10, (1, 1) P11, (2, 0) P20, (2, 1) P21, and (3, 0) to (5, 0) for P30 to P50. The
            // log reads CurrentTube after the call, so it records the coordinates at that moment.
            _collectorDriver.FCDiagonal(0, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set Waste position. X:" +
                _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }


        /// <summary>
        /// Calibrate P10 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P10_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(1, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration: Set P10 position. X:" 
                + _collectorDriver.CurrentTube.TubePosX +",Y:" +_collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P11 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P11_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(1, 1);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P11 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P20 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P20_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(2, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P20 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P21 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P21_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(2, 1);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P21 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P30 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P30_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(3, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P30 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P40 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P40_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(4, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P40 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Calibrate P50 home position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void P50_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.FCDiagonal(5, 0);
            LogManager.Enqueue2SystemLog(LogTypeEnum.System_Maintain, "Frac Positon Calibration:Set P50 position. X:"
                + _collectorDriver.CurrentTube.TubePosX + ",Y:" + _collectorDriver.CurrentTube.TubePosY);
        }

        /// <summary>
        /// Set tube position via rack1 double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemClick1(object sender, RoutedEventArgs e)
        {
            // All five list handlers share SetTubePosById, each passing its own rack ListBox.
            SetTubePosById(rack1);
        }

        /// <summary>
        /// Set tube position via rack2 double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemClick2(object sender, RoutedEventArgs e)
        {
            SetTubePosById(rack2);
        }

        /// <summary>
        /// Set tube position via rack3 double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemClick3(object sender, RoutedEventArgs e)
        {
            SetTubePosById(rack3);
        }

        /// <summary>
        /// Set tube position via rack4 double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemClick4(object sender, RoutedEventArgs e)
        {
            SetTubePosById(rack4);
        }

        /// <summary>
        /// Set tube position via rack5 double click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItemClick5(object sender, RoutedEventArgs e)
        {
            SetTubePosById(rack5);
        }

        /// <summary>
        /// Set temperature target value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // The target is read on the UI thread before the task starts, since WPF controls
            // cannot be read from a background thread.
            double targetvalue = (double)targetSet.Value;
            Task.Factory.StartNew(() =>
            {
                double target;
                // The driver timeout is raised to 5000 ms for this exchange and restored to 2500
                // ms in finally, even when a step returns false or throws.
                _collectorDriver.SetTimeout(5000);
                try
                {
                    if (!_collectorDriver.SetACTargetTemp(targetvalue)) return;
                    // After a one-second pause the device's target is read back and shown, so the
                    // box reflects the device's value rather than the typed one.
                    Thread.Sleep(1000);
                    if (!_collectorDriver.GetACTargetTemp(out target)) return;
                    this.Dispatcher.Invoke(() =>
                    {
                        targetSet.Value = target;
                    });
                }
                finally
                {
                    _collectorDriver.SetTimeout(2500);
                }
            });
        }
        /// <summary>
        /// Open the FC AC.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void on_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // Argument 1 switches the AC on, and off_Click sends 0 to switch it off.
            _collectorDriver.ACSwitch(1);
        }
        /// <summary>
        /// Close the FC AC.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void off_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            _collectorDriver.ACSwitch(0);
        }
        /// <summary>
        /// Init the FC collection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void init_Click(object sender, RoutedEventArgs e)
        {
            if (_collectorDriver == null) return;
            // Only the driver is told to initialise; no state held by this panel is reset.
            _collectorDriver.FCDataInit();
        }

        /// <summary>
        /// Delegate rack setter.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="headNum"></param>
        private delegate void RackSetter(int row, int column, string headNum = "2");
    }
}
