// Stand-in for the fraction collector's driver (ISIFC): keeps what it was told and answers from it.
using System.Collections.Generic;
using SolroRel.Parameter;
using SolroRel.Sensor;

namespace ISIFC
{
    public class TubeItem
    {
        public int TubePosX { get; internal set; }
        public int TubePosY { get; internal set; }
    }

    /// <summary>
    /// The collector's head position in motor steps, its rack types by slot (1 to 12), its speed,
    /// valve and temperature control. A tube lies at its rack's calibrated P?0 corner (or at 0, 0
    /// before calibration) plus TubePitch steps a column on X and a row on Y.
    /// </summary>
    public class ISIFC
    {
        internal const int TubePitch = 1000;

        private readonly TubeItem _currentTube = new TubeItem();
        private readonly Dictionary<int, TubeItem> _calibration = new Dictionary<int, TubeItem>();
        // FC sends the types of racks 1 to 5, which stand in these slots.
        private static readonly int[] RackSlots = { 1, 2, 5, 6, 9 };
        private bool _acOn;
        private double _acTarget;

        public ISIFC()
        {
            RackTypes = new RackTypeEnum[13];
            for (int slot = 0; slot < RackTypes.Length; slot++)
                RackTypes[slot] = RackTypeEnum.NoRack;
            foreach (int slot in RackSlots)
                RackTypes[slot] = RackTypeEnum.Rack12_10;
            TubeRack = 1;
            TubeColumn = 'A';
            Timeout = 2500;
        }

        internal RackTypeEnum[] RackTypes { get; private set; }
        internal int Speed { get; private set; }
        internal int Timeout { get; private set; }
        internal OnOffStateEnum Valve { get; set; }
        internal int TubeRack { get; private set; }
        internal char TubeColumn { get; private set; }
        internal int TubeRow { get; private set; }

        public TubeItem CurrentTube
        {
            get { return _currentTube; }
        }

        internal void MoveTo(int x, int y)
        {
            _currentTube.TubePosX = x;
            _currentTube.TubePosY = y;
        }

        internal TubeItem CalibratedPoint(int rack, int corner)
        {
            TubeItem point;
            return _calibration.TryGetValue(rack * 10 + corner, out point) ? point : new TubeItem();
        }

        public void SetMotorST(int dx, int dy)
        {
            MoveTo(_currentTube.TubePosX + dx, _currentTube.TubePosY + dy);
        }

        /// <summary>
        /// Speed codes are 0 (low), 1 (middle) and 2 (high).
        /// </summary>
        public bool SetMotorFr(int speed)
        {
            if (speed < 0 || speed > 2)
                return false;
            Speed = speed;
            return true;
        }

        public void SetTubePos(int rack, char column, int row)
        {
            TubeItem origin = CalibratedPoint(rack, 0);
            MoveTo(origin.TubePosX + (column - 'A') * TubePitch, origin.TubePosY + (row - 1) * TubePitch);
            TubeRack = rack;
            TubeColumn = column;
            TubeRow = row;
        }

        public bool SetRacksType(RackTypeEnum[] types)
        {
            if (types.Length > RackSlots.Length)
                return false;
            for (int i = 0; i < types.Length; i++)
                RackTypes[RackSlots[i]] = types[i];
            return true;
        }

        /// <summary>
        /// Records the head's position as corner 0 or 1 of a rack; rack 0 is the waste.
        /// </summary>
        public void FCDiagonal(int rack, int corner)
        {
            _calibration[rack * 10 + corner] = new TubeItem { TubePosX = _currentTube.TubePosX, TubePosY = _currentTube.TubePosY };
        }

        public bool GetACTargetTemp(out double target)
        {
            target = _acTarget;
            return true;
        }

        public bool SetACTargetTemp(double target)
        {
            _acTarget = target;
            UpdateACReading();
            return true;
        }

        public void SetTimeout(int milliseconds)
        {
            Timeout = milliseconds;
        }

        /// <summary>
        /// 1 switches the temperature control on, 0 off.
        /// </summary>
        public void ACSwitch(int on)
        {
            _acOn = on != 0;
            UpdateACReading();
        }

        /// <summary>
        /// Puts the temperature control back to its starting state: off, with a target of 0.
        /// </summary>
        public void FCDataInit()
        {
            _acOn = false;
            _acTarget = 0;
        }

        // While the control is on, the collector holds its target.
        private void UpdateACReading()
        {
            if (_acOn)
                GlobalSensorData.SignalValueDic[SignalEnum.FC_TempACCurrent].Value = _acTarget;
        }
    }
}
